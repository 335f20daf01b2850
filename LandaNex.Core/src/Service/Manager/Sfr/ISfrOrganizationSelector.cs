/*
 * Declares getting an SFR organization by InnKpp and registration number, with a result declared
 * never null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr
{
    public interface ISfrOrganizationSelector
    {
        [NotNull]
        IOrganization GetSfrOrganizationFor([NotNull] InnKpp innKpp, [NotNull] string regNumber);
    }
}
