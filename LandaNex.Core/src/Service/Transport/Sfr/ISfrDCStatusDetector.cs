/*
 * Maps an SFR transaction type to a report status, and tells whether that transaction type counts
 * toward the status at all.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public interface ISfrDCStatusDetector
    {
        SfrReportDCStatus Detect([NotNull] string transactionType);

        bool IsUsedToCalculateStatus([NotNull] string transactionType);
    }
}
