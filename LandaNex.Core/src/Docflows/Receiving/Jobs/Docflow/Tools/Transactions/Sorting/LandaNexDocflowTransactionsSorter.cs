/*
 * Reorders a docflow's transaction array in place, using the comparer the factory builds for the
 * docflow's type.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public class LandaNexDocflowTransactionsSorter : IKELiteDocflowTransactionsSorter
    {
        public LandaNexDocflowTransactionsSorter(
            [NotNull] IKELiteDocflowTransactionsComparerFactory comparerFactory)
        {
            if(comparerFactory == null)
            {
                throw new ArgumentNullException("comparerFactory");
            }

            this.comparerFactory = comparerFactory;
        }

        public void SortIn(LandaNexDocflow docflow)
        {
            if(docflow == null)
            {
                throw new ArgumentNullException("docflow");
            }

            // Array.Sort is not stable, so transactions of equal rank, including any with unknown
            // types, may end up in any relative order. The docflow's own array is rearranged.
            Array.Sort(docflow.Transactions, comparerFactory.Create(docflow.Type));
        }

        private readonly IKELiteDocflowTransactionsComparerFactory comparerFactory;
    }
}
