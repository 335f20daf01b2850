/*
 * Encrypts a document's content for the recipients of the document circulation it belongs to. The
 * circulation selects a certificate provider, and that provider's certificates are converted to
 * X509 form. The document and the requested encryption type then select the encryption service.
 * Only the Content of its result is returned.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class ContentEncryptor : IContentEncryptor
	{
		public ContentEncryptor([NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector, [NotNull] IEncryptionServiceSelector encryptionServiceSelector)
		{
			this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException(nameof(encryptionCertificatesProviderSelector));
			this.encryptionServiceSelector = encryptionServiceSelector ?? throw new ArgumentNullException(nameof(encryptionServiceSelector));
		}

		public IDataWithSize Encrypt(IDocument document, IDataWithSize contentToEncrypt, ExternEncryptionEnum encryptionType)
		{
			if(document == null)
				throw new ArgumentNullException(nameof(document));
			// A document without a circulation is rejected, because both the certificate provider
			// and the certificates are chosen from it.
			if(document.DC == null)
				throw new ArgumentException($"Документ '{document.GetType().Name}' с идентификатором '{document.Id}' должен быть привязан к какому-либо ДО", nameof(document.DC));
			if(contentToEncrypt == null)
				throw new ArgumentNullException(nameof(contentToEncrypt));
			// Despite its name, this array holds the recipient encryption certificates; each
			// becomes one X509 certificate below.
			ICertificate[] documents = encryptionCertificatesProviderSelector.SelectFor(document.DC).GetEncryptionCertificates(document.DC);
			var encryptionData = new EncryptionData
				{
					ContentToEncrypt = contentToEncrypt,
					EncryptionCertificates = documents.Select(x => x.GetX509Certificate()).ToArray(),
				};
			// Any other data in the encryption result is discarded.
			return encryptionServiceSelector.SelectFor(document, encryptionType).Encrypt(encryptionData).Content;
		}

		private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;
		private readonly IEncryptionServiceSelector encryptionServiceSelector;
	}
}
