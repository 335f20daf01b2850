/*
 * Handles report signature transactions: it makes sure the circulation has an inspection, marks it
 * Delivered and returns the report, so the base receiver imports the transaction's signatures onto
 * the report document.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ReportSignatureTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo.TransactionType.Equals(MNSReportDC.TransactionTypes.ReportSignature);
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            var mnsReportDC = GetDC(transactionInfo);
            // Only assigns the inspection from the transaction when none is set yet.
            CreateInspectionIFNeeded(mnsReportDC, transactionInfo);
            MNSReportManager.ChangeStatus(mnsReportDC, Fns534ReportDCStatus.Delivered);
            return mnsReportDC.GetReport();
        }
    }
}
