/*
 * Receives one LandaNexDocument within a docflow and transaction for an account and IDC, and may
 * yield a null IDocument. DocumentType names the document type handled.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents
{
    public interface IKELiteDocumentReceiver
    {
        [CanBeNull]
        IDocument Receive(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            [NotNull] LandaNexDocflow docflow,
            [NotNull] LandaNexTransaction transaction,
            [NotNull] LandaNexDocument landaNexDocument);

        [NotNull]
        string DocumentType { get; }
    }
}
