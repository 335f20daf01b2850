/*
 * Drops PFR transactions of five listed types from a docflow by replacing its Transactions array
 * with a filtered copy.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Filter
{
    public class PfrUnusedTransactionsFilter : IUnusedTransactionsFilter
    {
        public void FilterIn(LandaNexDocflow docflow)
        {
            // Kept transactions stay in order, e.g. A, UpfrError, B becomes A, B; a null array
            // would make Where throw, and TransactionsFilter checks for that first.
            docflow.Transactions = docflow.Transactions.Where(tr => !unusedTransactions.Contains(tr.Type)).ToArray();
        }

        private readonly string[] unusedTransactions = new[]
            {
                TransactionType.PfrReport.BPI.ProtocolAttachmentsDelete,
                TransactionType.PfrReport.BPI.ProtocolReceiptSendError,
                TransactionType.PfrReport.BPI.UpfrError,
                TransactionType.PfrReport.EDOK.AbonentReceipt,
                TransactionType.PfrReport.EDOK.ImpossibleDeliveryNotice
            };
    }
}
