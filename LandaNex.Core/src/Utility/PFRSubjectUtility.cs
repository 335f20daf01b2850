/*
 * Looks up PFR inspections in a dictionary keyed by UpfrCode. The dictionary is loaded through a
 * new session container on every call, so nothing is cached between calls.
 */
using System.Collections.Generic;


using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class PFRSubjectUtility : IPFRSubjectUtility
    {
        private readonly ISessionContainerFactory sessionContainerFactory;

        public PFRSubjectUtility(ISessionContainerFactory sessionContainerFactory)
        {
            this.sessionContainerFactory = sessionContainerFactory;
        }

        #region IPFRSubjectUtility Members

        public ICollection<PFRInspection> GetPFRInspections()
        {
            return GetPFRInspectioDictionary().Values;
        }

        /// <summary>
        /// Returns null for a null organization, for a null or empty UpfrCode, and for a code with
        /// no entry, since TryGetValue leaves the result null when the key is missing.
        /// </summary>
        public PFRInspection FindPFRInspection(IPFROrganization organization)
        {
            if (organization == null || string.IsNullOrEmpty(organization.UpfrCode))
                return null;
            PFRInspection pfrInspection;
            GetPFRInspectioDictionary().TryGetValue(organization.UpfrCode, out pfrInspection);
            return pfrInspection;
        }

        #endregion

        private IDictionary<string, PFRInspection> GetPFRInspectioDictionary()
        {
            using (var sessionContainer = sessionContainerFactory.GetSessionContainer())
                return sessionContainer.Get<IPFRSubjectManager>().GetPfrInspections();
        }
    }
}
