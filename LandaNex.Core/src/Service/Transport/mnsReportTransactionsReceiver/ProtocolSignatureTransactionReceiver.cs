/*
 * Handles report-circulation transactions of the ProtocolSignature type. IsMatched selects them by
 * transaction type, and ReceiveInternal fetches the circulation through GetDC and returns the
 * protocol whose id equals the transaction's DocumentId.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ProtocolSignatureTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo.TransactionType.Equals(MNSReportDC.TransactionTypes.ProtocolSignature);
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            var report = GetDC(transactionInfo);
            Guid protocolId = transactionInfo.DocumentId;
            return report.GetProtocol(protocolId);
        }
    }
}
