/*
 * GetFor picks the non-null IDocumentReceiver for a DocumentReceiverType value.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public interface IDocumentReceiverProvider
    {
        [NotNull]
        IDocumentReceiver GetFor(DocumentReceiverType documentReceiverType);
    }
}
