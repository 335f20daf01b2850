/*
 * Compresses and encrypts document content for sending, then packs the result into an
 * ExternDocumentContent together with the chosen compression and encryption.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
	using KE.API.TransportObjects;

	using TelnoVik.GARLENOR.Cryptography;
	using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
	using TelnoVik.GARLENOR.LandaNex.Tools.Data;
	using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

	public class ExternDocumentContentPacker : IExternDocumentContentPacker
	{
		private readonly IDataTransportService dataTransportService;

		/// <summary>
		/// Builds a CryptoApi crypt from the service and wraps it in a DataCrypt, then passes that
		/// to the IDataCrypt constructor.
		/// </summary>
		public ExternDocumentContentPacker(ICryptServiceOld cryptService)
			: this(new DataCrypt(cryptService.CreateCrypt(CryptographyTypes.CryptoApi), false))
		{
		}

		public ExternDocumentContentPacker(IDataCrypt dataCrypt)
		{
			this.dataTransportService = new DataTransportService(dataCrypt);
		}

		public IDataWithSize GetPackedContent(IDataWithSize data, ExternCompressionEnum compression, ExternEncryptionEnum encryption, Certificate[] certificates = null)
		{
			return this.dataTransportService.CompressAndEncrypt(data, encryption, compression, certificates);
		}

		/// <summary>
		/// The packed data is read fully into a byte array. The same compression and encryption
		/// values are stored with it so the receiving side can tell how to unpack it.
		/// </summary>
		public ExternDocumentContent GetExternDocumentContent(IDataWithSize data, ExternCompressionEnum compression, ExternEncryptionEnum encryption, Certificate[] certificates = null)
		{
			var packedContentStream = GetPackedContent(data, compression, encryption, certificates);
			return new ExternDocumentContent
				{
					Data = packedContentStream.ReadAllBytes(),
					Encryption = encryption,
					Compression = compression
				};
		}
	}
}
