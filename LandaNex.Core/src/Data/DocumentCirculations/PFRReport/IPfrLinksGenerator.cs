/*
 * Builds non-null link strings: one for preparing a report from a list of accounts, and one for
 * correcting a report from login info.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPfrLinksGenerator
    {
        [NotNull]
        string GetPrepareReportLink([NotNull] IList<IAccount> accounts);

        [NotNull]
        string GetReportCorrectionLink([NotNull] PFRReportLoginInfo pfrReportLoginInfo);
    }
}
