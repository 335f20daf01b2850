/*
 * Creates PFR report exchanges, assigns subjects to them and removes them, while the inherited
 * Find and GetActive read them through GetDCManager. Each write checks its arguments for null
 * first. It then opens a committed session container with GetSessionCommitedContainer(false) and
 * works inside the using block, so the container is disposed before the method returns. Creation
 * builds the exchange id and timestamp itself and hands them to the report manager.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools;
using LandaNex.Common.Tools.Attributes;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    /// <summary>
    /// Holds only the readonly session factory, with a fresh container per call.
    /// </summary>
    [InstanceIsThreadSafe]
    public class PFRReportUtility : DCUtility<IPFRReportDC>, IPFRReportUtility
    {
        #region IPFRReportUtility Members

        /// <summary>
        /// Both sequences are required but may be empty; a null throws before any session opens.
        /// </summary>
        public IPFRReportDC Create(IEnumerable<LandaNexTuple<IDocumentProxy, IDocumentProxy>> bunchesWithProtocols,
                                   IEnumerable<IFileDocumentProxy> attachments)
        {
            if (bunchesWithProtocols == null)
                throw new ArgumentNullException("bunchesWithProtocols");
            if (attachments == null)
                throw new ArgumentNullException("attachments");

            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                var pfrManager = sessionContainer.Get<IPFRReportManager>();
                // The creation time is taken in UTC and the id is a fresh Guid. Both are made here
                // rather than by the manager, then passed with the sequences to Create.
                var currentDate = DateTime.UtcNow;
                var dcId = Guid.NewGuid();
                return pfrManager.Create(dcId, currentDate, bunchesWithProtocols, attachments);
            }
        }


        /// <summary>
        /// The search flag is passed through unchanged to the subjects assigner.
        /// </summary>
        public void AssignSubjects(IPFRReportDC dc, bool useInnKppSearch)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IPfrSubjectsAssigner>().AssignSubjectsFor(dc, useInnKppSearch);
        }

        /// <summary>
        /// Uses the same null check and committed session as AssignSubjects, but calls the
        /// assigner's method of the same name, which takes no search flag.
        /// </summary>
        public void AssignSubjectsOrThrowExceptionFor(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IPfrSubjectsAssigner>().AssignSubjectsOrThrowExceptionFor(dc);
        }


        public void Remove(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            // Removal goes through the non-generic manager rather than GetDCManager.
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
                sessionContainer.Get<IDCManager>().Remove(dc);
        }

        #endregion

        /// <summary>
        /// Resolves the concrete PFRReportManager class, not an interface, for the inherited Find
        /// and GetActive.
        /// </summary>
        protected override IDCManager<IPFRReportDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<PFRReportManager>();
        }
    }
}
