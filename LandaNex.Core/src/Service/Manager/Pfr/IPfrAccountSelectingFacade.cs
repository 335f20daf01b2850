/*
 * Declares choosing the PFR organization for a PFR report circulation, and the result is never
 * null. The second overload adds a useInnKppSearch flag.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public interface IPfrAccountSelectingFacade
    {
        [NotNull]
        IPFROrganization GetSuitablePfrOrganizationFor([NotNull] Data.DocumentCirculations.PFRReport.IPFRReportDC dc);

        [NotNull]
        IPFROrganization GetSuitablePfrOrganizationFor([NotNull] Data.DocumentCirculations.PFRReport.IPFRReportDC dc, bool useInnKppSearch);
    }
}
