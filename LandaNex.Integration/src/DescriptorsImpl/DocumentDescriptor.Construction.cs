using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal partial class DocumentDescriptor
	{
		/// <summary>
		/// A null document type stands for a document whose type is not known. Signatures are
		/// converted once here; the content bytes are read on first access.
		/// </summary>
		protected DocumentDescriptor([NotNull] IDocument source, [CanBeNull] string documentType, ContentType contentType)
		{
			innerDocument = source;
			DocumentType = documentType ?? unknownDocumentType;
			ContentType = contentType.ToString();
			Id = source.Id.ToNumericString();
			signatures = source.Signatures.Select(SignatureDescriptor.Create).ToList();
			content = new LazyContent(() => source.GetDocumentContent().GetContent());
		}

		/// <summary>
		/// The described document, for the descriptors that expose its own fields.
		/// </summary>
		[NotNull]
		protected IDocument InnerDocument
		{
			get { return innerDocument; }
		}
	}
}
