/*
 * Attachment document of a report circulation whose content type comes from its filename and whose
 * attachment type is fixed at construction; it points to the circulation's Report as its parent.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class ReportAttachmentDocument : AttachmentDocument, IReportAttachmentDocument
    {
        public ReportAttachmentDocument(
            [NotNull] IDC dc,
            [NotNull] IDocumentContent documentContent,
            [NotNull] string filename,
            DateTime creationTime,
            ReportAttachmentType attachmentType)
            : base(dc, documentContent, ContentTypeConverter.GetContentTypeFromFilename(filename), creationTime, filename)
        {
            this.attachmentType = attachmentType;
        }

        /// <summary>
        /// Calls DC.FindDocument on each read instead of storing the parent.
        /// </summary>
        public override IDocument ParentDocument => DC.FindDocument<Data.MNSReport.Report>();

        public ReportAttachmentType AttachmentType => attachmentType;

        public override string UserType => DocumentType;

        /// <summary>
        /// Description comes from the attachment type's enum description, while UserType stays the
        /// shared DocumentType constant for every attachment.
        /// </summary>
        public override string Description => EnumDescriptor.GetEnumDescription(attachmentType);

        [OnlyForNHibernate]
        // ReSharper disable once UnusedMember.Local
        private ReportAttachmentDocument()
        {
        }

        public const string DocumentType = "Приложения к отчету";

        private readonly ReportAttachmentType attachmentType;
    }
}
