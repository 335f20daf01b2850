/*
 * Supplies TransactionsComparerBase with the type order for statistics report docflows. The report
 * and its receipt come first, then the first-version protocols, then the V2 protocols. The two
 * protocol receipts come last.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class StatReportTransactionsComparer : TransactionsComparerBase
    {
        public StatReportTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// The table has ten distinct ranks. ProtocolReceipt (9) is placed after every V2 protocol,
        /// although it follows the first-version protocols, and ProtocolV2Receipt is 10.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.StatReport.Report, 1},
                {TransactionType.StatReport.ReceiptReportCu, 2},
                {TransactionType.StatReport.ProtocolPositive, 3},
                {TransactionType.StatReport.ProtocolNegative, 4},
                {TransactionType.StatReport.ProtocolV2Positive, 5},
                {TransactionType.StatReport.ProtocolV2Negative, 6},
                {TransactionType.StatReport.ProtocolV2Precise, 7},
                {TransactionType.StatReport.ProtocolV2Reject, 8},
                {TransactionType.StatReport.ProtocolReceipt, 9},
                {TransactionType.StatReport.ProtocolV2Receipt, 10},
            };
    }
}
