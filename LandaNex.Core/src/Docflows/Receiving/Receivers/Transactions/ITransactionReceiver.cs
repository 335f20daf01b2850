/*
 * Receive processes one transaction of a docflow for an account and IDC, and returns the received
 * IDocument values as a non-null array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public interface ITransactionReceiver
    {
        [NotNull]
        IDocument[] Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction);
    }
}
