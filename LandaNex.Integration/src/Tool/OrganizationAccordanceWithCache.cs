/*
 * Answers the same organization-to-PFR and PFR-to-organization lookups as OrganizationAccordance,
 * but by asking an IOrganizationsStorage instead of calling lookup methods on each organization.
 * One such storage is the set of dictionaries OrganizationsStorage builds once from all accounts.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [ComVisible(false)]
    public class OrganizationAccordanceWithCache : IOrganizationAccordance
    {
        /// <summary>
        /// Supplied by the caller; lookup results depend entirely on what this storage holds.
        /// </summary>
        private readonly IOrganizationsStorage organizationsStorage;

        public OrganizationAccordanceWithCache([NotNull] IOrganizationsStorage organizationsStorage)
        {
            this.organizationsStorage = organizationsStorage;
        }

        [CanBeNull]
        public IPFROrganization FindPfrOrganization([NotNull] IOrganization organization)
        {
            return organizationsStorage.FindPfrOrganization(organization);
        }

        [CanBeNull]
        public IOrganization FindOrganization([NotNull] IPFROrganization pfrOrganization)
        {
            return organizationsStorage.FindOrganization(pfrOrganization);
        }
    }
}
