/*
 * Supplies TransactionsComparerBase with the type order for PFR report docflows. The report comes
 * first, then the send error, acknowledgement and decline notice, followed by the protocols, with
 * the provider receipt last.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class PfrReportTransactionsComparer : TransactionsComparerBase
    {
        public PfrReportTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// The table has eight distinct ranks drawn from the BPI and EDOK sub-groups as well as the
        /// common PFR types. Unlisted types rank after all of them.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.PfrReport.Report, 1},
                {TransactionType.PfrReport.BPI.SendError, 2},
                {TransactionType.PfrReport.ReportAcknowledgement, 3},
                {TransactionType.PfrReport.EDOK.DeclineNotice, 4},
                {TransactionType.PfrReport.ProtocolPositive, 5},
                {TransactionType.PfrReport.BPI.ProtocolNegative, 6},
                {TransactionType.PfrReport.EDOK.ProtocolSuppositive, 7},
                {TransactionType.PfrReport.EDOK.ProtocolProviderReceipt, 8},
            };
    }
}
