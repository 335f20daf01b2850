/*
 * Exposes a stored document through the descriptor interface and resolves its bytes, size and
 * stream on demand. Content goes through the LazyContent field, while ContentSize and GetStream
 * each call GetData, which asks the inner document for its content data anew. The two Create
 * overloads differ only in where the content type comes from.
 */
using System.Collections.Generic;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using DocumentContentType = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ContentType;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal partial class DocumentDescriptor : IDocumentDescriptor
	{
		private readonly IDocument innerDocument;
		private readonly LazyContent content;
		private readonly ICollection<ISignatureDescriptor> signatures;

		public ICollection<ISignatureDescriptor> GetSignatures()
		{
			return signatures;
		}

		public string DocumentType { get; private set; }

		public string ContentType { get; private set; }

		public byte[] Content
		{
			get { return content.Get(); }
		}

		public long ContentSize
		{
			get { return GetData().Size; }
		}

		public Stream GetStream()
		{
			return GetData().GetStream();
		}

		public string Id { get; private set; }

		private const string unknownDocumentType = "UnknownDocument";

		public static IDocumentDescriptor Create([CanBeNull] IDocument source, [CanBeNull] string documentType)
		{
			// With no source, the content type falls back to Unknown, so a null source is not
			// dereferenced here.
			var contentType = source == null ? DocumentContentType.Unknown : source.ContentType;
			return Create(source, documentType, contentType);
		}

		public static IDocumentDescriptor Create([CanBeNull] IDocument source, [CanBeNull] string documentType, ContentType contentType)
		{
			return DescriptorsFactory.CreateSafely(source, s => new DocumentDescriptor(s, documentType, contentType));
		}

		private IDataWithSize GetData()
		{
			// Each call fetches fresh data, so reading ContentSize and then calling GetStream
			// queries the document twice.
			return innerDocument.GetDocumentContent().GetData();
		}
	}
}
