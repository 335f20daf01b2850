/*
 * Takes an incoming warrant document for a docflow and stores it as a WarrantDocument through the
 * shared document receiver. After the null checks it does nothing else: no docflow update, export
 * or printing.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

    using JetBrains.Annotations;

    public class WarrantDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// The document receiver is required. Null throws ArgumentNullException.
        /// </summary>
        public WarrantDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so the first null one is reported.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            if (landaNexDocument == null)
            {
                throw new ArgumentNullException(nameof(landaNexDocument));
            }

            // Unlike the other FNS 534 receivers, the docflow is not cast to a specific type, so
            // any IDC is accepted. The warrant is stamped with the transaction's creation date.
            return documentReceiver.Receive(
                account,
                dc,
                landaNexDocument,
                (content, contentType) => new WarrantDocument(dc, content, transaction.CreationDate),
                true);
        }

        /// <summary>
        /// The FNS 534 warrant type key that this receiver reports through IKELiteDocumentReceiver.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.Warrant;

        private readonly IDocumentReceiver documentReceiver;
    }
}
