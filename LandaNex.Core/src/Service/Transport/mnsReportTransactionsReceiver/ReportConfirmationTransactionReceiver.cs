/*
 * Handles confirmation transactions: it parses the confirmation content to assign inspections and
 * the report file name, attaches the confirmation with its send time and package time, and sets
 * the circulation to Sent.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ReportConfirmationTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo is MNSReportConfirmationTransactionInfo;
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            // The cast relies on IsMatched accepting only MNSReportConfirmationTransactionInfo
            // instances.
            var sendTime = ((MNSReportConfirmationTransactionInfo)transactionInfo).SendTime;
            var confirmationProxy = CreateDocumentProxy(transactionInfo);
            // Inspections and the file name are taken from the content before the confirmation is
            // added to the circulation.
            UseDataFromConfirmation(transactionInfo, confirmationProxy);
            var mnsReportDC = GetDC(transactionInfo);
            var confirmation = MNSReportManager.AddConfirmation(mnsReportDC, confirmationProxy, sendTime, packageInfo.PackageDateTime);
            MNSReportManager.ChangeStatus(mnsReportDC, Fns534ReportDCStatus.Sent);
            return confirmation;
        }

        /// <summary>
        /// Looks up the circulation again through GetDC, so it must already exist. The report file
        /// name is overwritten with the name found in the confirmation.
        /// </summary>
        private void UseDataFromConfirmation(MNSReportTransactionInfo transactionInfo, IDocumentProxy confirmationProxy)
        {
            var parser = new ConfirmationContentParser(confirmationProxy.Content);
            var mnsReportDC = GetDC(transactionInfo);
            MNSReportManager.AssignInspectionsFromConfirmation(mnsReportDC, parser.Recipient);
            mnsReportDC.GetReport().SetFileName(parser.ReportName);
        }
    }
}
