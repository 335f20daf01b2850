/*
 * Filters a docflow's transactions in place, changing the docflow that is passed in instead of
 * returning a new one.
 */
using JetBrains.Annotations;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Filter
{
    public interface ITransactionsFilter
    {
        void FilterIn([NotNull] LandaNexDocflow docflow);
    }
}
