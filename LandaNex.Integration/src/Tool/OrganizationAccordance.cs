/*
 * Matches an organization to its PFR counterpart and back by calling lookup extension methods on
 * the given object each time, keeping no state; either direction may yield null.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [ComVisible(false)]
    public class OrganizationAccordance : IOrganizationAccordance
    {
        [CanBeNull]
        public IPFROrganization FindPfrOrganization([NotNull] IOrganization organization)
        {
            return organization.FindSuitablePfrOrganization();
        }

        [CanBeNull]
        public IOrganization FindOrganization([NotNull] IPFROrganization pfrOrganization)
        {
            return pfrOrganization.FindSuitableOrganization(false);
        }
    }
}
