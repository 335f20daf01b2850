/*
 * Describes a report attachment, adding its file name and attachment kind to the base document
 * data. Create copies the content kind, file name and kind from the source document and uses the
 * fixed type name "reportAttachment". The constructor is protected, so subclasses can reuse it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsReportAttachmentDescriptor : DocumentDescriptor, IFnsReportAttachmentDescriptor
    {
        protected FnsReportAttachmentDescriptor([NotNull] IDocument source, [CanBeNull] string documentType, ContentType contentType, [NotNull] string fileName, ReportAttachmentType attachmentType)
            : base(source,
                   documentType,
                   contentType)
        {
            FileName = fileName;
            // The enum is stored as its member name through ToString, so consumers see text, not a
            // number.
            AttachmentType = attachmentType.ToString();
        }

        public string FileName { get; private set; }

        public string AttachmentType { get; private set; }


        public static IFnsReportAttachmentDescriptor Create([CanBeNull] ReportAttachmentDocument source)
        {
            return DescriptorsFactory.CreateSafely(source, s => new FnsReportAttachmentDescriptor(s, "reportAttachment", s.ContentType, s.FileName, s.AttachmentType));
        }
    }
}
