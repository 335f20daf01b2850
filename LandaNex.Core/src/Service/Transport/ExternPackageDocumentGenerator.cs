/*
 * Turns a document into an extern package document. The content is read, compressed with the
 * requested method and encrypted for the given certificates. It is then wrapped together with the
 * document's id, file name and media type and the chosen compression and encryption types.
 */
using System;

using JetBrains.Annotations;

using KE.API;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class ExternPackageDocumentGenerator : IExternPackageDocumentGenerator
	{
		public ExternPackageDocumentGenerator([NotNull] IContentCompressor contentCompressor, [NotNull] ICryptServiceOld cryptService)
		{
			if (contentCompressor == null)
				throw new ArgumentNullException("contentCompressor");
			if (cryptService == null)
				throw new ArgumentNullException("cryptService");

			this.contentCompressor = contentCompressor;
			this.cryptService = cryptService;
		}

		/// <summary>
		/// document is not null-checked, and its Id and FileName go into the package unchanged;
		/// documentDescription is optional and passed through.
		/// </summary>
		public ExternPackageDocument CreateDocument(IDocument document,
													Certificate[] encryptCertificates,
													string documentType,
													ExternCompressionEnum compressionType,
													ExternEncryptionEnum encryptionType,
													DocumentDescription documentDescription = null)
		{
			IDataWithSize contentCompressedAndEncrypted = GetContentCompressedAndEncrypted(document, compressionType, encryptionType, encryptCertificates);
			return new ExternPackageDocument(
				document.Id,
				documentType,
				document.FileName,
				MediaTypeNames.GetAPIMediaTypesByFilename(document.FileName),
				compressionType,
				encryptionType,
				contentCompressedAndEncrypted,
				false,
				documentDescription);
		}

		/// <summary>
		/// Compression runs first and encryption second, so a reader has to decrypt before
		/// decompressing.
		/// </summary>
		private IDataWithSize GetContentCompressedAndEncrypted(IDocument document, ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType, Certificate[] certificates)
		{
			IDataWithSize data = document.GetDocumentContent().GetData();
			IDataWithSize compressedData = contentCompressor.Compress(data, compressionType);
			// The compressed data is read fully into a byte array for the crypt, and the encrypted
			// result is wrapped back as IDataWithSize.
			return cryptService.CreateCrypt(encryptionType).Encrypt(compressedData.ReadAllBytes(), certificates).ToDataWithSize();
		}

		private readonly IContentCompressor contentCompressor;
		private readonly ICryptServiceOld cryptService;
	}
}
