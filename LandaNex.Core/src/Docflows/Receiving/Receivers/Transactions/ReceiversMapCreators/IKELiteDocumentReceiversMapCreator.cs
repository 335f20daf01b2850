/*
 * CreateMap builds a non-null dictionary from string keys to IKELiteDocumentReceiver instances,
 * matching the string lookup the receiver selector takes.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public interface IKELiteDocumentReceiversMapCreator
    {
        [NotNull]
        IDictionary<string, IKELiteDocumentReceiver> CreateMap();
    }
}
