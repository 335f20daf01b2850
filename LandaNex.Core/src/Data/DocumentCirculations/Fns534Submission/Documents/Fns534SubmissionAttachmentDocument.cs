/*
 * Attachment to a Fns534 submission that holds its file name, attachment type and optional form
 * name. The submission it belongs to is looked up through DC rather than stored on the attachment.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents
{
    public class Fns534SubmissionAttachmentDocument : AttachmentDocument, IFns534SubmissionAttachmentDocument
    {
        [OnlyForNHibernate]
        private Fns534SubmissionAttachmentDocument()
        {
        }

        public Fns534SubmissionAttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [NotNull] String fileName, DateTime creationTime, Fns534SubmissionAttachmentType attachmentType, [CanBeNull] string formName)
            : base(dc, documentContent, ContentTypeConverter.GetContentTypeFromFilename(fileName), creationTime, fileName)
        {
            this.attachmentType = attachmentType;
            FormName = formName;
        }

        public override IDocument ParentDocument
        {
            // Resolved on every access rather than cached.
            get { return DC.FindDocument<IFns534SubmissionDocument>(); }
        }

        public override string UserType
        {
            // A non-null FormName takes precedence; only when it is null does the enum description
            // of attachmentType appear.
            get { return FormName ?? EnumDescriptor.GetEnumDescription(attachmentType); }
        }

        public Fns534SubmissionAttachmentType AttachmentType
        {
            get { return attachmentType; }
        }

        public string FormName { get; private set; }

        private readonly Fns534SubmissionAttachmentType attachmentType;
    }
}
