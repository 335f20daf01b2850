/*
 * Declares assigning subjects to a PFR report circulation. The two OrThrowException overloads
 * differ in taking an explicit account, organization id and upfrCode. The third overload takes a
 * useInnKppSearch flag instead.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public interface IPfrSubjectsAssigner
    {
        void AssignSubjectsOrThrowExceptionFor([NotNull] IPFRReportDC dc);
        void AssignSubjectsOrThrowExceptionFor([NotNull] IPFRReportDC dc, [NotNull] IAccount account, System.Guid organizationId, string upfrCode);
        void AssignSubjectsFor([NotNull] IPFRReportDC dc, bool useInnKppSearch);
    }
}
