/*
 * Handles protocol transactions for an existing report circulation: it makes sure the circulation
 * has an inspection, attaches the protocol document with the package time, then recomputes the
 * circulation status.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ProtocolTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo.TransactionType.Equals(MNSReportDC.TransactionTypes.Protocol);
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            var mnsReportDC = GetDC(transactionInfo);
            // Only fills in the inspection when the circulation has none, using the id carried by
            // the transaction.
            CreateInspectionIFNeeded(mnsReportDC, transactionInfo);
            var documentProxy = CreateDocumentProxy(transactionInfo);
            var protocol = MNSReportManager.AddProtocol(mnsReportDC, documentProxy, packageInfo.PackageDateTime);
            // The status is computed only after the new protocol has been added to the
            // circulation.
            var status = new ProtocolHelper(mnsReportDC).GetStatusForProtocol();
            MNSReportManager.ChangeStatus(mnsReportDC, status);
            return protocol;
        }
    }
}
