/*
 * Typed utility for MNS report circulations. It resolves IMNSReportManager from each container for
 * the base class's reads, and adds Create, which writes through a committed container.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    internal class MNSReportDCUtility : DCUtility<MNSReportDC>
    {
        /// <summary>
        /// Each call creates a new circulation with a fresh Guid, the current UTC time and the
        /// given content; the second creation parameter is passed as null.
        /// </summary>
        public MNSReportDC Create(byte[] content)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                var dcId = Guid.NewGuid();
                return GetMNSReportManager(sessionContainer).CreateNew(dcId, new FnsDCCreationParams(content, null), DateTime.UtcNow);
            }
        }


        protected override IDCManager<MNSReportDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return GetMNSReportManager(sessionContainer);
        }

        private static IMNSReportManager GetMNSReportManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IMNSReportManager>();
        }
    }
}
