/*
 * Base for classes that read document content. GetContent converts channel encryption and
 * compression types to their extern equivalents and lets a data transport service decrypt and
 * decompress the data.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public abstract class DocumentContentRetrieverBase
	{
		/// <summary>
		/// An ICrypt is wrapped into a DataCrypt before it reaches the main constructor.
		/// </summary>
		protected DocumentContentRetrieverBase([NotNull] ICrypt crypt)
			: this(new DataCrypt(crypt, false))
		{
		}

		protected DocumentContentRetrieverBase([NotNull] IDataCrypt crypt)
		{
			// Each instance builds its own transport service and converters; nothing is shared
			// between instances.
			dataTransportService = new DataTransportService(crypt);
			encryptionTypesConverter = new EncryptionTypesConverter();
			compressionTypesConverter = new CompressionTypesConverter();
		}

		/// <summary>
		/// certificate may be null and is passed on unchanged.
		/// </summary>
		protected IDataWithSize GetContent([NotNull] IDataWithSize sourceData, EncryptionType encryptionType, CompressionType compressionType, [CanBeNull] Certificate certificate)
		{
			return dataTransportService.DecryptAndDecompress(sourceData,
														encryptionTypesConverter.GetExtern(encryptionType),
														compressionTypesConverter.GetExtern(compressionType),
														certificate);
		}

		private readonly IDataTransportService dataTransportService;

		private readonly EncryptionTypesConverter encryptionTypesConverter;
		private readonly CompressionTypesConverter compressionTypesConverter;
	}
}
