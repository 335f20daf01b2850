/*
 * SelectFor returns the IKELiteDocumentReceiver for a document type string and is annotated never
 * to return null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public interface IKELiteDocumentReceiverSelector
    {
        [NotNull]
        IKELiteDocumentReceiver SelectFor([NotNull] string documentType);
    }
}
