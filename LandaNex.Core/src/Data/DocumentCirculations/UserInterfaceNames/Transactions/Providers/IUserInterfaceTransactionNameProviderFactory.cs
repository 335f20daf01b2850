/*
 * Creates a transaction-name provider bound to one docflow. Callers get the provider here, then
 * call its Get for each transaction type of that docflow.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
    public interface IUserInterfaceTransactionNameProviderFactory
    {
        [NotNull]
        IUserInterfaceTransactionNameProvider CreateFor([NotNull] LandaNexDocflow docflow);
    }
}
