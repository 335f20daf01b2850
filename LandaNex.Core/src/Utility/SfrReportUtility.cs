/*
 * Creates and removes SFR report circulations. Create has the manager build the circulation from
 * the given document under a new id and the current UTC time. Remove checks its argument and
 * passes it to the non-generic IDCManager. Each call opens its own committed session container.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    [InstanceIsThreadSafe]
    public class SfrReportUtility : DCUtility<ISfrReportDC>, ISfrReportUtility
    {
        public SfrReportDC Create(IDocumentProxy document)
        {
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                var manager = sessionContainer.Get<ISfrReportDcManager>();
                var postingDate = DateTime.UtcNow;
                var dcId = Guid.NewGuid();
                return manager.Create(dcId, postingDate, document);
            }
        }

        public void Remove(ISfrReportDC dc)
        {
            // A null circulation throws before any session container is opened.
            if(dc == null)
                throw new ArgumentNullException("dc");
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<IDCManager>().Remove(dc);
            }
        }

        protected override IDCManager<ISfrReportDC> GetDCManager(ISessionContainer sessionContainer)
        {
            // The manager is fetched by its concrete type SfrReportDcManager rather than through
            // an interface.
            return sessionContainer.Get<SfrReportDcManager>();
        }
    }
}
