/*
 * Supplies TransactionsComparerBase with the type order for FSS report docflows, the ranking
 * FssStatusUpdater relies on when choosing the latest transaction.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class FssReportTransactionsComparer : TransactionsComparerBase
    {
        public FssReportTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// All three processing results share rank 4, so the comparer treats them as equal.
        /// FssStatusUpdater separates them by creation date, while an in-place Array.Sort leaves
        /// their relative order undefined.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.FssReport.Report, 1},
                {TransactionType.FssReport.Error, 2},
                {TransactionType.FssReport.AcceptanceResult, 3},
                {TransactionType.FssReport.ProcessingResultNegative, 4},
                {TransactionType.FssReport.ProcessingResultSuppositive, 4},
                {TransactionType.FssReport.ProcessingResultPositive, 4},
            };
    }
}
