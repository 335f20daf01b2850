/*
 * Declares finding the PFR inspection for a PFR organization, with a result that may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public interface IPfrInspectionSearcher
    {
        [CanBeNull]
        PFRInspection FindFor([NotNull] IPFROrganization pfrOrganization);
    }
}
