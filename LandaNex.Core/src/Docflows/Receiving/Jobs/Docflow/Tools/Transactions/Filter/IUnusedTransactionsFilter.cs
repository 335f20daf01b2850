/*
 * Filters unused transactions in place on the given docflow. Unlike ITransactionsFilter, its
 * parameter has no NotNull annotation.
 */
using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Filter
{
    public interface IUnusedTransactionsFilter
    {
        void FilterIn(LandaNexDocflow docflow);
    }
}
