/*
 * Signs a document for an extern package. The extern encryption type is converted to the internal
 * cryptography type. The document signer then produces the signature using the sign type from the
 * signature info. The signature bytes are packed with the document id, the signer from the info
 * and the encryption type.
 */
using System;

using JetBrains.Annotations;

using KE.API;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class ExternPackageSignatureGenerator : IExternPackageSignatureGenerator
	{
		public ExternPackageSignatureGenerator([NotNull] IDocumentSigner documentSigner, [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
		{
			this.documentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
			this.cryptographyTypeConverter = cryptographyTypeConverter ?? throw new ArgumentNullException(nameof(cryptographyTypeConverter));
		}

		/// <summary>
		/// signatureInfo and document are not null-checked. signCertificate is only annotated
		/// not-null and is handed to the signer as is.
		/// </summary>
		public ExternPackageSignature CreateSignature(IDocument document,
													  ExternSignatureInfo signatureInfo,
													  [NotNull] Certificate signCertificate,
													  ExternEncryptionEnum encryptionType)
		{
			ISignature documentSignature = documentSigner.GetSignatureForDocument(cryptographyTypeConverter.ToLandaNexCryptographyType(encryptionType), document, signCertificate, signatureInfo.SignType);
			return new ExternPackageSignature(document.Id, signatureInfo.Signer, encryptionType, documentSignature.Content);
		}

		private readonly IDocumentSigner documentSigner;
		private readonly ICryptographyTypeConverter cryptographyTypeConverter;
	}
}
