/*
 * Receives a file attached to an ISfrReportDC flow as an SfrReportAttachmentDocument and
 * classifies it by the type of the transaction that carried it. Receive validates its inputs and
 * derives the attachment type once. It then hands the typed factory and a signature flag to the
 * shared IDocumentReceiver; the two private helpers supply that type and that flag.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportAttachmentDocumentReceiver : IKELiteDocumentReceiver
    {
        public SfrReportAttachmentDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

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
            // Any IDC that is not an ISfrReportDC is rejected with an ArgumentException naming its
            // DCType and Id.
            var sfrDc = dc as ISfrReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчётом СФР", nameof(dc));
            // The file name and the attachment type are read before the call, so the factory
            // lambda captures fixed values. Both the enum and its GetEnumDescription text are
            // stored on the document.
            var fileName = landaNexDocument.Filename;
            var attachmentType = GetSfrAttachmentType(transaction);
            return documentReceiver.Receive<SfrReportAttachmentDocument>(
                account,
                sfrDc,
                landaNexDocument,
                (content, contentType) => new SfrReportAttachmentDocument(sfrDc, content, fileName, transaction.CreationDate, attachmentType, attachmentType.GetEnumDescription()),
                AttachmentHasSignatures(attachmentType));
        }

        public string DocumentType => Models.Types.DocumentType.SfrReport.Attachment;

        /// <summary>
        /// Only ReportAttachment yields true, so only files arriving in a Report transaction are
        /// passed to the receiver as carrying signatures. Every other type, including Unknown,
        /// yields false.
        /// </summary>
        private static bool AttachmentHasSignatures(SfrReportAttachmentType attachmentType)
        {
            return attachmentType == SfrReportAttachmentType.ReportAttachment;
        }

        /// <summary>
        /// Maps transaction.Type to an attachment type through a chain of equality checks, and the
        /// first match wins. For example, a ProtocolSuppositive transaction gives
        /// ProtocolRefinementNoticeAttachment. A type that matches none of the six checks falls
        /// through to Unknown instead of throwing, so such files are still received, without the
        /// signature flag.
        /// </summary>
        private SfrReportAttachmentType GetSfrAttachmentType(LandaNexTransaction transaction)
        {
            if(transaction.Type == TransactionType.SfrReport.Report)
                return SfrReportAttachmentType.ReportAttachment;
            if(transaction.Type == TransactionType.SfrReport.ProtocolPositive)
                return SfrReportAttachmentType.ProtocolCheckAttachment;
            if(transaction.Type == TransactionType.SfrReport.ProtocolSuppositive)
                return SfrReportAttachmentType.ProtocolRefinementNoticeAttachment;
            if(transaction.Type == TransactionType.SfrReport.ReportAcknowledgement)
                return SfrReportAttachmentType.AcknowledgementAttachment;
            if(transaction.Type == TransactionType.SfrReport.DeclineNotice)
                return SfrReportAttachmentType.DeclineNoticeAttachment;
            if(transaction.Type == TransactionType.SfrReport.ImpossibleDeliveryNotice)
                return SfrReportAttachmentType.ImpossibleDeliveryNoticeAttachment;
            return SfrReportAttachmentType.Unknown;
        }

        private readonly IDocumentReceiver documentReceiver;
    }
}
