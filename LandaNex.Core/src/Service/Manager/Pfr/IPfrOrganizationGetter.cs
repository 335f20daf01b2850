/*
 * Declares lookup by registration number, where needThrowException selects throwing. The result
 * may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public interface IPfrOrganizationGetter
    {
        [CanBeNull]
        IPFROrganization TryGetPfrOrganization([NotNull] string regNumber, bool needThrowException);
    }
}
