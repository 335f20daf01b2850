/*
 * Sends a ProtocolAbonentReceipt for an ISfrReportDC on behalf of an account and returns a
 * non-null ISfrReportDC.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISendSfrReportProtocolAbonentReceiptTaskImpl
    {
        [NotNull]
        ISfrReportDC Execute([NotNull] IAccount account, [NotNull] ISfrReportDC dc);
    }
}
