/*
 * Turns an integration service into the COM wrapper for its interface. CreateService walks a fixed
 * list of (interface type, factory) pairs in order and calls the factory of the first pair whose
 * type the service implements. The list is built once, when the class is first used. When no pair
 * matches, the caller gets null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    /// <summary>
    /// Internal, so only this assembly reaches it; among the shown code, LandaNexApp.GetService is
    /// its caller.
    /// </summary>
    internal static class COMServiceFactory
    {
        /// <summary>
        /// Example: a service implementing both IAccountService and IJobQueueService gets the
        /// AccountService wrapper, because that entry comes first. A service implementing only
        /// IReportSenderService passes over the three sender entries above it and reaches
        /// ReportSenderService.Create.
        /// </summary>
        [CanBeNull]
        public static object CreateService([NotNull] IService service)
        {
            // IsInstanceOfType also matches through base interfaces, so entry order decides the
            // result. A null service matches nothing and also yields null.
            var tuple = serviceFactories.FirstOrDefault(f => f.Item1.IsInstanceOfType(service));
            // The chosen factory receives the service still typed as IService, and its return
            // value, null included, is passed back unchanged.
            return tuple == null? null: tuple.Item2(service);
        }

        /// <summary>
        /// Keep more specific interfaces above broader ones. IFnsReportSenderService,
        /// IPfrReportSenderService and ILetterReportSenderService sit before IReportSenderService,
        /// which they derive from, so their own wrappers win. A new service needs an entry here, or
        /// GetService returns null for it.
        /// </summary>
        private static readonly IList<LandaNexTuple<Type, Func<IService, object>>> serviceFactories =
            new List<LandaNexTuple<Type, Func<IService, object>>>
            {
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IAccountService), AccountService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IBadDCService), BadDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IConnectionConfigurationService), ConnectionConfigurationService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IDCManageService), DCManageService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IDCProviderService), DCProviderService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IDocumentUserRepresentationService), DocumentUserRepresentationService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IJobQueueService), JobQueueService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(ILetterContactService), LetterContactService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IFnsDCService), FnsDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IFnsIonDCService), FnsIonDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IPfrDCService), PfrDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(ISfrReportDCService), SfrReportDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(ILetterDCService), LetterDCService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IFnsReportSenderService), FnsReportSenderService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IPfrReportSenderService), PfrReportSenderService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(ILetterReportSenderService), LetterReportSenderService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IReportSenderService), ReportSenderService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IDocumentContentService), DocumentContentService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(IWarrantLocalInfoService), WarrantLocalInfoService.Create),
                new LandaNexTuple<Type, Func<IService, object>>(typeof(ILatestVersionService), LatestVersionService.Create)
            };
    }
}
