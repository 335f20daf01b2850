/*
 * Runs every registered unused-transactions filter over a docflow in array order, after rejecting
 * a null docflow or a docflow with no Transactions array.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Filter
{
    public class TransactionsFilter : ITransactionsFilter
    {
        public TransactionsFilter([NotNull] IUnusedTransactionsFilter[] unusedTransactionsFilters)
        {
            if(unusedTransactionsFilters == null)
                throw new ArgumentNullException("unusedTransactionsFilters");
            this.unusedTransactionsFilters = unusedTransactionsFilters;
        }

        public void FilterIn(LandaNexDocflow docflow)
        {
            if(docflow == null)
                throw new ArgumentNullException("docflow");
            // Only a null array is rejected; an empty one passes, and every filter then sees no
            // transactions.
            if(docflow.Transactions == null)
                throw new ArgumentException(string.Format("Не найдено транзакций в ДО {0} с типом {1}", docflow.Id, docflow.Type));
            // Filters run one after another on the same docflow, so each sees what earlier ones
            // left; with no filters the docflow is left as it is.
            foreach(var docflowFilter in unusedTransactionsFilters)
                docflowFilter.FilterIn(docflow);
        }

        private readonly IUnusedTransactionsFilter[] unusedTransactionsFilters;
    }
}
