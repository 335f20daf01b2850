/*
 * Wraps an attachment document as a descriptor. The base DocumentDescriptor takes the source, a
 * caller-given type and the attachment's own content type, and this class adds the file name.
 * Instances come only from Create, because the constructor is private.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class AttachmentDocumentDescriptor : DocumentDescriptor, IAttachmentDocumentDescriptor
	{
		private AttachmentDocumentDescriptor([NotNull] IAttachmentDocument source, [CanBeNull] string documentType)
			: base(source, documentType, source.ContentType)
		{
			FileName = source.FileName;
		}

		[NotNull]
		public string FileName { get; private set; }

		public static IAttachmentDocumentDescriptor Create([CanBeNull] IAttachmentDocument source, [CanBeNull] string documentType)
		{
			return DescriptorsFactory.CreateSafely(source, s => new AttachmentDocumentDescriptor(s, documentType));
		}
	}
}
