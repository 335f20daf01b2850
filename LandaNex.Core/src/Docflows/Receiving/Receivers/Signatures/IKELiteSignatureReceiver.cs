/*
 * Receives signatures for one transaction type. TransactionType names that type, and Receive
 * processes the transaction within its docflow for an account and IDC.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures
{
    public interface IKELiteSignatureReceiver
    {
        void Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction);

        [NotNull]
        string TransactionType { get; }
    }
}
