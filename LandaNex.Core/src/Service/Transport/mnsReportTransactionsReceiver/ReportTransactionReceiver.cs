/*
 * Handles report transactions by creating the circulation when it does not exist yet and returning
 * its report. A report for an already known circulation changes nothing here.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ReportTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo is MNSReportReportTransactionInfo;
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            // FindDC returns null for an unknown circulation id, and that is the only case that
            // creates one, so a repeated report transaction does not duplicate it.
            var mnsReportDC = FindDC(transactionInfo);
            if (mnsReportDC == null)
            {
                var documentCirculationId = transactionInfo.DocumentCirculationId;
                var documentProxy = CreateDocumentProxy(transactionInfo);
                var packageDateTime = packageInfo.PackageDateTime;
                mnsReportDC = MNSReportManager.Create(documentCirculationId, documentProxy, packageDateTime);
                // FindOrganization may return null, and that null is passed to AssignOrganization
                // as is.
                var organization = FindOrganization(transactionInfo);
                MNSReportManager.AssignOrganization(mnsReportDC, organization);
                MNSReportManager.AssignCryptographyType(mnsReportDC, transactionInfo.CryptographyType);
                MNSReportManager.ChangeStatus(mnsReportDC, Fns534ReportDCStatus.Sent);
            }
            return mnsReportDC.GetReport();
        }
    }
}
