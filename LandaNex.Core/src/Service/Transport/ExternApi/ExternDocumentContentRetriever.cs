/*
 * Turns a received ExternDocumentContent back into plain data. The two converters convert the
 * transport's encryption and compression values, and the raw bytes go with the certificate to the
 * inherited GetContent. The base class is built on a CryptoApi crypt.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    using System;

    using KE.API.TransportObjects;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    public class ExternDocumentContentRetriever : DocumentContentRetrieverBase, IExternDocumentContentRetriever
    {
        private readonly EncryptionTypesConverter encryptionTypesConverter;

        private readonly CompressionTypesConverter compressionTypesConverter;

        public ExternDocumentContentRetriever(ICryptServiceOld cryptFactory)
            : base(cryptFactory.CreateCrypt(CryptographyTypes.CryptoApi))
        {
            this.encryptionTypesConverter = new EncryptionTypesConverter();
            this.compressionTypesConverter = new CompressionTypesConverter();
        }

        public IDataWithSize GetContent(ExternDocumentContent documentContent, Certificate certificate)
        {
            try
            {
                // Null or empty data is rejected up front; the catch below does not handle this
                // ArgumentException, so it reaches the caller as is.
                if (documentContent.Data == null || documentContent.Data.Length == 0)
                {
                    throw new ArgumentException("Отсутствует содержимое документа", nameof(documentContent));
                }

                var encryption = this.encryptionTypesConverter.GetFormat4(documentContent.Encryption);
                var compression = this.compressionTypesConverter.GetFormat4(documentContent.Compression);

                return GetContent(new MemoryData(documentContent.Data), encryption, compression, certificate);
            }
            catch (DataTransportService.DataDecryptionException decryptionException)
            {
                throw new ExternDocumentContentDecryptionException(decryptionException.RecipientsSerials, decryptionException.InnerException);
            }
        }
    }
}
