/*
 * Receives a warrant document. After the null checks, it hands the circulation as given to the
 * shared document receiver, with a factory that builds a warrant document dated by the
 * transaction's creation time. Only one injected service is held, and nothing else is kept between
 * calls.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    /// <summary>
    /// Handles warrants; it stores the document and nothing else, so no notification and no
    /// circulation update.
    /// </summary>
    public class Fns534IonWarrantReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// A null receiver fails here with ArgumentNullException instead of on the first warrant
        /// received.
        /// </summary>
        public Fns534IonWarrantReceiver(
            [NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

        public IDocument Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            // All five arguments are checked before any work, so a null for any of them throws
            // before anything is stored.
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            // The circulation is not cast to the 534 information-request type, so a warrant is
            // accepted for any circulation kind.
            return documentReceiver.Receive(account, dc, landaNexDocument, (content, type) => new WarrantDocument(dc, content, transaction.CreationDate));
        }

        /// <summary>
        /// Key by which this receiver is chosen; it is the warrant entry among the 534
        /// information-request document types.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534Ion.Warrant;

        private readonly IDocumentReceiver documentReceiver;
    }
}
