/*
 * An attachment of a report circulation, tagged with an SfrReportAttachmentType that decides two
 * things. The tag supplies the fallback display label. It also names which document class in the
 * same circulation the attachment belongs to. The content type is fixed once, from the file name
 * extension, when the attachment is built. ParentDocument is not stored: it is looked up in the
 * circulation on every read, through the private type map.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportAttachmentDocument : AttachmentDocument, ISfrReportAttachmentDocument
    {
        public SfrReportAttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [NotNull] string fileName, System.DateTime creationTime, SfrReportAttachmentType attachmentType, [CanBeNull] string formName)
            : base(dc, documentContent, ContentTypeConverter.GetContentTypeFromFilename(fileName), creationTime, fileName)
        {
            this.attachmentType = attachmentType;
            FormName = formName;
        }

        [OnlyForNHibernate]
        private SfrReportAttachmentDocument()
        {
        }

        public override string UserType
        {
            get
            {
                // A supplied FormName always wins; only a null one falls back to the enum
                // description, so an empty string is shown as an empty label.
                return FormName ?? EnumDescriptor.GetEnumDescription(attachmentType);
            }
        }

        public override IDocument ParentDocument
        {
            get
            {
                // Each read repeats the lookup, so the result follows the circulation's current
                // documents rather than a cached reference.
                var parentDocumentType = FindParentDocumentType();
                // When no parent type is known the circulation is not queried at all and the
                // result is null.
                return parentDocumentType == null ? null : DC.FindDocument(parentDocumentType);
            }
        }

        public SfrReportAttachmentType AttachmentType { get { return attachmentType; } }
        public string FormName { get; private set; }

        private Type FindParentDocumentType()
        {
            // Each attachment type maps to exactly one parent document class. For example,
            // AcknowledgementAttachment yields SfrReportAcknowledgementDocument, and
            // ParentDocument then asks the circulation for that document.
            switch (AttachmentType)
            {
            case SfrReportAttachmentType.ReportAttachment :
                return typeof(SfrReportDocument);
            case SfrReportAttachmentType.AcknowledgementAttachment :
                return typeof(SfrReportAcknowledgementDocument);
            case SfrReportAttachmentType.ProtocolCheckAttachment :
                return typeof(SfrReportProtocolCheckDocument);
            case SfrReportAttachmentType.DeclineNoticeAttachment :
                return typeof(SfrReportDeclineNoticeDocument);
            case SfrReportAttachmentType.ProtocolRefinementNoticeAttachment :
                return typeof(SfrReportProtocolRefinementNoticeDocument);
            case SfrReportAttachmentType.ImpossibleDeliveryNoticeAttachment :
                return typeof(SfrReportImpossibleDeliveryNoticeDocument);
            // Unknown, and any enum value added later without a case here, yields null, which
            // makes ParentDocument null as well.
            case SfrReportAttachmentType.Unknown:
                return null;
            default :
                return null;
            }
        }

        private readonly SfrReportAttachmentType attachmentType;
    }
}
