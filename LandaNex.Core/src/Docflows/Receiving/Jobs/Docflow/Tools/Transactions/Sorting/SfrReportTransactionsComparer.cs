/*
 * Supplies TransactionsComparerBase with the type order for SFR report docflows. The report comes
 * first, then the acknowledgement and the notices, followed by the protocols, with the provider
 * and abonent receipts last.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class SfrReportTransactionsComparer : TransactionsComparerBase
    {
        public SfrReportTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// The table has eight distinct ranks, with the abonent's protocol receipt last at 8.
        /// Unlisted types rank after all of them.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.SfrReport.Report, 1},
                {TransactionType.SfrReport.ReportAcknowledgement, 2},
                {TransactionType.SfrReport.DeclineNotice, 3},
                {TransactionType.SfrReport.ImpossibleDeliveryNotice, 4},
                {TransactionType.SfrReport.ProtocolPositive, 5},
                {TransactionType.SfrReport.ProtocolSuppositive, 6},
                {TransactionType.SfrReport.ProtocolProviderReceipt, 7},
                {TransactionType.SfrReport.ProtocolAbonentReceipt, 8},
            };
    }
}
