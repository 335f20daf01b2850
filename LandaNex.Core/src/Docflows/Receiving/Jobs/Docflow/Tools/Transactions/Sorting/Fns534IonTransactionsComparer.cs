/*
 * Ranks transactions of an Fns534 Ion docflow by a fixed type order. The request comes first, then
 * confirmations and receipts, errors, acceptance results, and finally the response with its
 * receipt. All comparison logic lives in TransactionsComparerBase; this class only supplies the
 * table.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class Fns534IonTransactionsComparer : TransactionsComparerBase
    {
        public Fns534IonTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// Ranks run from 1 through 10 and are all distinct; a type not listed ranks after all of
        /// them.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.Fns534Ion.Request, 1},
                {TransactionType.Fns534Ion.ReceiptDateConfirmationAbonent, 2},
                {TransactionType.Fns534Ion.ReceiptRequestCu, 3},
                {TransactionType.Error, 4},
                {TransactionType.ErrorNotification, 5},
                {TransactionType.Fns534Ion.AcceptanceResultPositive, 6},
                {TransactionType.Fns534Ion.AcceptanceResultNegative, 7},
                {TransactionType.Fns534Ion.ReceiptAcceptanceResultAbonent, 8},
                {TransactionType.Fns534Ion.Response, 9},
                {TransactionType.Fns534Ion.ReceiptResponseAbonent, 10},
            };
    }
}
