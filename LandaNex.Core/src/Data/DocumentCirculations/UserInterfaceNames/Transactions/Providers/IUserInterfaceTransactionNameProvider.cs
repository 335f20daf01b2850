/*
 * Maps a transaction type string to a display name; both the argument and the result are annotated
 * NotNull.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
    public interface IUserInterfaceTransactionNameProvider
    {
        [NotNull]
        string Get([NotNull] string transactionType);
    }
}
