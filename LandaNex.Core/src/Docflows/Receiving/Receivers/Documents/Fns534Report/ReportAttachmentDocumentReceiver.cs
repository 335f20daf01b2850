/*
 * Takes in a report attachment. It resolves an attachment type from the incoming document's file
 * name and passes dc through unchanged to the shared IDocumentReceiver, which builds a
 * ReportAttachmentDocument. No delivery notification job or printing task is created for
 * attachments.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    public class ReportAttachmentDocumentReceiver : IKELiteDocumentReceiver
    {
        public ReportAttachmentDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

        public string DocumentType => Models.Types.DocumentType.Fns534.Attachment;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            var fileName = landaNexDocument.Filename;
            // The type is resolved from the file name before the receive call. The same fileName
            // value is also stored on the document, so the stored name and the resolved type
            // always come from one value.
            var attachmentType = ReportAttachmentTypeDescriptor.GetReportAttachmentType(fileName);

            // Unlike the result receivers, this one does not cast dc to IFns534ReportDC, so any
            // non-null dc is forwarded. The factory ignores contentType and dates the attachment
            // with transaction.CreationDate.
            return documentReceiver.Receive(
                account,
                dc,
                landaNexDocument,
                (content, contentType) => new ReportAttachmentDocument(dc, content, fileName, transaction.CreationDate, attachmentType),
                true);
        }

        private readonly IDocumentReceiver documentReceiver;
    }
}
