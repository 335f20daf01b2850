/*
 * Finds the single organization among the owning account's FnsOrganizations whose Inn and Kpp
 * equal those of the given organization.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class PfrOrganizationExtension
    {
        [CanBeNull]
        public static IOrganization FindSuitableOrganization([NotNull] this IPFROrganization pfrOrganization, bool throwException)
        {
            var account = pfrOrganization.GetAccount();
            var organization = account.FnsOrganizations.Where(org => org.Inn == pfrOrganization.Inn && org.Kpp == pfrOrganization.Kpp).ToArray();
            // No match gives null; more than one match either throws
            // AmbiguousOrganizationSelectionException or gives null, depending on throwException;
            // exactly one match is returned.
            if(organization.Length == 0)
                return null;
            if(organization.Length > 1)
            {
                if(throwException)
                    throw new AmbiguousOrganizationSelectionException("org.Inn == organization.Inn && org.Kpp == organization.Kpp", account);
                return null;
            }
            return organization[0];
        }
    }
}
