/*
 * Maps a docflow type string to a non-null IComparer over LandaNexTransaction values, so the
 * ordering rule can differ by type.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public interface IKELiteDocflowTransactionsComparerFactory
    {
        [NotNull]
        IComparer<LandaNexTransaction> Create([NotNull] string docflowType);
    }
}
