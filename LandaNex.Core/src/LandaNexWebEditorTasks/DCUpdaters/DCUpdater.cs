/*
 * Routes a document-circulation update to the updater for its concrete type. Each call opens a
 * session container from the factory and resolves IFnsDCUpdater or IStatDCUpdater from it. It
 * returns that updater's result and disposes the container when the call ends, including when it
 * ends with an exception. A dc of any other type raises ArgumentException naming the runtime type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters
{
    public class DCUpdater : IDCUpdater
    {
        public DCUpdater([NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            if (sessionContainerFactory == null)
                throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public bool Update(IDC dc, IDataWithSize documentContent)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (documentContent == null)
                throw new ArgumentNullException(nameof(documentContent));

            using (var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(true))
            {
                // IFns534ReportDC is tested first, so an object implementing both interfaces goes
                // to the Fns updater.
                var fnsReportDC = dc as IFns534ReportDC;
                if (fnsReportDC != null)
                    return sessionContainer.Get<IFnsDCUpdater>().Update(fnsReportDC, documentContent);
                var statReportDC = dc as IStatReportDC;
                if (statReportDC != null)
                    return sessionContainer.Get<IStatDCUpdater>().Update(statReportDC, documentContent);
                // This throw is inside the using block, so the container is still disposed.
                throw new ArgumentException($"Неподдерживаемый тип ДО: '{dc.GetType().Name}'", nameof(dc));
            }
        }

        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
