/*
 * Builds a signed document by creating the compressed and encrypted package document, then
 * separately a signature for the same source document, and pairing the two. Both parts receive the
 * same encryption type.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class SignedDocumentGenerator : ISignedDocumentGenerator
	{
		public SignedDocumentGenerator(
			[NotNull] IExternPackageDocumentGenerator documentGenerator,
			[NotNull] IExternPackageSignatureGenerator signatureGenerator)
		{
			// The dependencies are only annotated not-null; no check runs here, so a null surfaces
			// at the first call.
			this.documentGenerator = documentGenerator;
			this.signatureGenerator = signatureGenerator;
		}

		public SignedDocument CreateSignedDocument([NotNull] IDocument document,
												   [NotNull] Certificate[] encryptCertificates,
												   [NotNull] Certificate signCertificate,
												   [NotNull] ExternSignatureInfo signatureInfo,
												   [NotNull] string documentType,
												   ExternCompressionEnum compression,
												   ExternEncryptionEnum encryptionType,
												   DocumentDescription documentDescription = null)
		{
			ExternPackageDocument externPackageDocument = documentGenerator.CreateDocument(document, encryptCertificates, documentType, compression, encryptionType, documentDescription);
			// The signature is made from the document itself, not from the encrypted package
			// content produced above.
			ExternPackageSignature externPackageSignature = signatureGenerator.CreateSignature(document, signatureInfo, signCertificate, encryptionType);
			return new SignedDocument(externPackageDocument, externPackageSignature);
		}

		private readonly IExternPackageDocumentGenerator documentGenerator;
		private readonly IExternPackageSignatureGenerator signatureGenerator;
	}

	/// <summary>
	/// Plain immutable pair of a package document and its signature, with no checks.
	/// </summary>
	public class SignedDocument
	{
		public SignedDocument(ExternPackageDocument document, ExternPackageSignature signature)
		{
			Document = document;
			Signature = signature;
		}

		public ExternPackageDocument Document { get; }

		public ExternPackageSignature Signature { get; }
	}
}
