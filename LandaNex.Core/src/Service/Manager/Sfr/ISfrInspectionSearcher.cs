/*
 * Declares finding the SFR inspection for an organization, with a result that may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr
{
    public interface ISfrInspectionSearcher
    {
        [CanBeNull]
        SfrInspection FindFor([NotNull] IOrganization organization);
    }
}
