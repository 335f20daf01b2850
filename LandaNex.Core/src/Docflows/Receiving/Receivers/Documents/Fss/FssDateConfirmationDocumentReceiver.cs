/*
 * Handles an incoming FSS date-confirmation document. It stores the document through the shared
 * document receiver, then records the transaction's creation date as the docflow's send time
 * through the FSS manager, and finally hands the stored document to the exporter. These three
 * injected collaborators run in that order on every call. DocumentType holds the FSS
 * date-confirmation type constant.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss
{
    public class FssDateConfirmationDocumentReceiver : IKELiteDocumentReceiver
    {
        public FssDateConfirmationDocumentReceiver([NotNull] IDocumentReceiver documentReceiver, [NotNull] IFssManager fssManager, [NotNull] IDocumentExporter documentExporter)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.fssManager = fssManager ?? throw new ArgumentNullException(nameof(fssManager));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
        }

        /// <summary>
        /// All five arguments must be non-null, and a null one throws before any side effect. The
        /// docflow is only checked here and is not otherwise used.
        /// </summary>
        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // The factory ignores its type argument and always builds an
            // FssReportConfirmationDocument stamped with the transaction's creation date rather
            // than the current time. The final flag is true here, while the FSS error receivers
            // pass false.
            var document = documentReceiver.Receive(account, dc, landaNexDocument, (content, type) => new FssReportConfirmationDocument(dc, content, transaction.CreationDate), true);
            // Runs only after receiving succeeds, so a failure there leaves the send time
            // unchanged. The stored send time is the same creation date given to the document.
            fssManager.UpdateSendTime(dc, transaction.CreationDate);
            // Export comes last, after the send time has been updated.
            documentExporter.Export(document);
            return document;
        }

        public string DocumentType { get; } = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fss.DateConfirmation;

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFssManager fssManager;
        private readonly IDocumentExporter documentExporter;
    }
}
