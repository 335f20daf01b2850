/*
 * Handles report-circulation transactions of the ConfirmationOrganizationSignature type. IsMatched
 * selects them by transaction type. ReceiveInternal fetches the circulation through GetDC, passes
 * it with Fns534ReportDCStatus.Sent to MNSReportManager.ChangeStatus, and only then returns its
 * confirmation document.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ConfirmationOrganizationSignatureTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo.TransactionType.Equals(MNSReportDC.TransactionTypes.ConfirmationOrganizationSignature);
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            var report = GetDC(transactionInfo);
            MNSReportManager.ChangeStatus(report, Fns534ReportDCStatus.Sent);
            return report.GetConfirmation();
        }
    }
}
