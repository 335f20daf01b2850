/*
 * Declares PFR organization lookup by registration number. Find may return null, while both Get
 * overloads, one also taking an InnKpp, are declared never null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public interface IPfrOrganizationSelector
    {
        [CanBeNull]
        IPFROrganization FindPfrOrganizationFor([NotNull] string regNumber);

        [NotNull]
        IPFROrganization GetPfrOrganizationFor([NotNull] string regNumber);

        [NotNull]
        IPFROrganization GetPfrOrganizationFor([NotNull] InnKpp innKpp, [NotNull] string regNumber);
    }
}
