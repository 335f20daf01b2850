/*
 * Supplies TransactionsComparerBase with the type order for Fns534 submission docflows. The
 * submission comes first, and the acceptance results with the abonent's receipt come last.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class Fns534SubmissionTransactionsComparer : TransactionsComparerBase
    {
        public Fns534SubmissionTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// The table has eight distinct ranks, with ErrorNotification before Error as in the report
        /// table. Unlisted types rank after all of them.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.Fns534Submission.Submission, 1},
                {TransactionType.Fns534Submission.ReceiptDateConfirmationAbonent, 2},
                {TransactionType.Fns534Submission.ReceiptSubmissionCu, 3},
                {TransactionType.ErrorNotification, 4},
                {TransactionType.Error, 5},
                {TransactionType.Fns534Submission.AcceptanceResultPositive, 6},
                {TransactionType.Fns534Submission.AcceptanceResultNegative, 7},
                {TransactionType.Fns534Submission.ReceiptAcceptanceResultAbonent, 8},
            };
    }
}
