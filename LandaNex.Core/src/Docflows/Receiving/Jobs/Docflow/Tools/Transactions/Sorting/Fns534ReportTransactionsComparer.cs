/*
 * Supplies TransactionsComparerBase with the type order for Fns534 report docflows. The report
 * comes first, and the processing results with their abonent receipt come last. All comparison
 * logic lives in the base class.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class Fns534ReportTransactionsComparer : TransactionsComparerBase
    {
        public Fns534ReportTransactionsComparer()
            : base(transactionTypesOrder)
        {
        }

        /// <summary>
        /// The table has twelve distinct ranks. Unlike the Ion table, ErrorNotification (4) comes
        /// before Error (5) here. Both acceptance results and AcceptanceResult2Ndfl come before the
        /// abonent's acceptance receipt.
        /// </summary>
        private static readonly IDictionary<string, int> transactionTypesOrder = new Dictionary<string, int>
            {
                {TransactionType.Fns534Report.Report, 1},
                {TransactionType.Fns534Report.ReceiptDateConfirmationAbonent, 2},
                {TransactionType.Fns534Report.ReceiptReportCu, 3},
                {TransactionType.ErrorNotification, 4},
                {TransactionType.Error, 5},
                {TransactionType.Fns534Report.AcceptanceResultPositive, 6},
                {TransactionType.Fns534Report.AcceptanceResultNegative, 7},
                {TransactionType.Fns534Report.AcceptanceResult2Ndfl, 8},
                {TransactionType.Fns534Report.ReceiptAcceptanceResultAbonent, 9},
                {TransactionType.Fns534Report.ProcessingResultOk, 10},
                {TransactionType.Fns534Report.ProcessingResultPrecise, 11},
                {TransactionType.Fns534Report.ReceiptProcessingResultAbonent, 12},
            };
    }
}
