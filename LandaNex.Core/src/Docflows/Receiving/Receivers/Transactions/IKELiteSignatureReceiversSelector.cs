/*
 * SelectFor returns the IKELiteSignatureReceiver for a transaction type, or null when none
 * applies, so callers must check the result.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public interface IKELiteSignatureReceiversSelector
    {
        [CanBeNull]
        IKELiteSignatureReceiver SelectFor([NotNull] string transactionType);
    }
}
