/*
 * Job for requesting an incoming FNS 534 package through the Extern API. A transaction counts as
 * initial when its name is either "urn:transaction:report534-report" or the short form "report".
 * The main task is RequestExternApiPackageTask for IFns534ReportDC. Task types are listed in this
 * order: RequestOrganizationTask, then the package task and AddSendDecryptedContentBackgroundTask,
 * then the base class's types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.ExternApiFns534
{
    public class RequestExternApiFns534PackageJob : RequestFnsPackageJobBase
    {
        public RequestExternApiFns534PackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsInitialTransaction()
        {
            // The URN name is checked first, and any other name falls back to a comparison with
            // "report".
            if (!(base.PackageInfo.TransactionName == "urn:transaction:report534-report"))
            {
                return PackageInfo.TransactionName == "report";
            }
            return true;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestExternApiPackageTask<IFns534ReportDC>;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Concat appends the base types after the three listed here and does not remove any
            // type that also appears in the base list.
            return new Type[1]
            {
                typeof(RequestOrganizationTask)
            }.Concat(new Type[2]
            {
                typeof(RequestExternApiPackageTask<IFns534ReportDC>),
                typeof(AddSendDecryptedContentBackgroundTask)
            }).Concat(base.GetTaskTypesInternal());
        }
    }
}
