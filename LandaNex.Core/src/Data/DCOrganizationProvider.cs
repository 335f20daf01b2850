/*
 * Resolves the organization behind a circulation by checking whether it exposes an organization
 * directly or a PFR organization instead. FindOrganization returns null when neither applies,
 * while GetOrganization throws ArgumentException.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DCOrganizationProvider : IDCOrganizationProvider
    {
        public IOrganization GetOrganization(IDC dc)
        {
            var organization = FindOrganization(dc);
            if (organization != null)
            {
                return organization;
            }
            throw new ArgumentException("Невозможно определить организацию для ДО-та", "dc");
        }

        public IOrganization FindOrganization(IDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException("dc");
            }
            // The direct provider is tried first, so a circulation implementing both interfaces
            // returns Organization, even when that is null.
            var organizationProvider = dc as IOrganizationProvider;
            if (organizationProvider != null)
            {
                return organizationProvider.Organization;
            }
            var pfrSubjectsProvider = dc as IPfrSubjectsProvider;
            return pfrSubjectsProvider != null ? pfrSubjectsProvider.PfrOrganization : null;
        }
    }
}
