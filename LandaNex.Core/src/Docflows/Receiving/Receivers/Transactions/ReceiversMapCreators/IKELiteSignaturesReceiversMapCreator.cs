/*
 * CreateMap builds a non-null dictionary from string keys to IKELiteSignatureReceiver instances,
 * matching the transaction type string the selector takes.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public interface IKELiteSignaturesReceiversMapCreator
    {
        [NotNull]
        IDictionary<string, IKELiteSignatureReceiver> CreateMap();
    }
}
