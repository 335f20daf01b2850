/*
 * Orders transactions by looking up each one's type in a table of ranks supplied by a derived
 * class; lower ranks sort first. The table is held by reference, so every instance of one subclass
 * shares that subclass's static dictionary.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public abstract class TransactionsComparerBase : IComparer<LandaNexTransaction>
    {
        protected TransactionsComparerBase([NotNull] IDictionary<string, int> transactionTypesOrder)
        {
            if(transactionTypesOrder == null)
            {
                throw new ArgumentNullException("transactionTypesOrder");
            }

            this.transactionTypesOrder = transactionTypesOrder;
        }

        public int Compare(LandaNexTransaction x, LandaNexTransaction y)
        {
            var indexX = GetTransactionIndex(x);
            var indexY = GetTransactionIndex(y);
            return indexX.CompareTo(indexY);
        }

        /// <summary>
        /// Null transactions, blank types and types absent from the table all get int.MaxValue, so
        /// they sort after every known type and compare equal to one another. Example: a Report at
        /// rank 1 against an unknown type gives 1.CompareTo(int.MaxValue), which is negative.
        /// </summary>
        private int GetTransactionIndex(LandaNexTransaction transaction)
        {
            if(transaction == null)
            {
                return int.MaxValue;
            }
            if(string.IsNullOrWhiteSpace(transaction.Type))
            {
                return int.MaxValue;
            }

            int index;
            return transactionTypesOrder.TryGetValue(transaction.Type, out index)
                       ? index
                       : int.MaxValue;
        }

        private readonly IDictionary<string, int> transactionTypesOrder;
    }
}
