/*
 * SortIn returns nothing, so any reordering of transactions must happen on the LandaNexDocflow
 * passed in.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    public interface IKELiteDocflowTransactionsSorter
    {
        void SortIn([NotNull] LandaNexDocflow docflow);
    }
}
