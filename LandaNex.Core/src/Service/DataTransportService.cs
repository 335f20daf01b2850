/*
 * Prepares document content for transport and reads it back: outgoing data is compressed first and
 * then encrypted, incoming data is decrypted first and then decompressed, so the two pipelines
 * mirror each other. GZip and PKZip are handled for compression and GostCipher for encryption
 * through the injected IDataCrypt, while None skips the step. Failures are turned into two nested
 * exception types so callers can tell a decryption failure, which may carry recipient certificate
 * serials, from a decompression failure.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System;
    using System.IO;
    using System.Linq;

    using KE.API.TransportObjects;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    using TelnoVik.GARLENOR.Channel.Compression;
    using TelnoVik.GARLENOR.Channel.Format4;
    using TelnoVik.GARLENOR.LandaNex.Core.Tool;

    public class DataTransportService : IDataTransportService
    {
        private readonly IDataCrypt crypt;

        public DataTransportService(IDataCrypt crypt)
        {
            this.crypt = crypt;
        }

        public IDataWithSize CompressAndEncrypt(IDataWithSize data, ExternEncryptionEnum encryption, ExternCompressionEnum compression, Certificate[] certificates)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // Certificates are required only when encryption is requested; with None a null or
            // empty array is accepted.
            if (encryption != ExternEncryptionEnum.None && certificates.IsNullOrEmpty())
                throw new ArgumentNullException("certificates");

            var compressed = this.Compress(data, compression);
            return this.Encrypt(compressed, encryption, certificates);
        }

        public IDataWithSize DecryptAndDecompress(IDataWithSize data, ExternEncryptionEnum encryption, ExternCompressionEnum compression, [CanBeNull] Certificate certificate = null)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            switch (encryption)
            {
            // Unencrypted content needs no certificate and goes straight to decompression.
            case ExternEncryptionEnum.None:
                return Decompress(data, compression);
            case ExternEncryptionEnum.GostCipher:
                if (certificate == null)
                    throw new ArgumentNullException("certificate", "Для получения содержимого документа необходим сертификат.");
                return this.Decrypt(data, encryption, compression, certificate);
            // Any encryption value other than None and GostCipher is rejected here, before any
            // decryption is attempted.
            default:
                throw new ArgumentException("Документ в пакете ДО писем зашифрован криптографией, отличной от CryptoApi.");
            }
        }

        private IDataWithSize Compress(IData data, ExternCompressionEnum compression)
        {
            // The compressed stream is read into data while both streams are still open; with None
            // the content stream itself is returned and read as is.
            using (var contentStream = data.GetStream())
            using (var compressed = this.Compress(contentStream, compression))
            {
                return compressed.ReadData();
            }
        }

        private Stream Compress(Stream contentStream, ExternCompressionEnum compression)
        {
            if (compression == ExternCompressionEnum.GZip)
                return new GzipCompressingStream(contentStream);
            if (compression == ExternCompressionEnum.PKZip)
                return new ZipCompressingStream(contentStream);
            return contentStream;
        }

        private static IDataWithSize Decompress(IDataWithSize data, ExternCompressionEnum compression)
        {
            // Only exceptions thrown while the decompressing wrapper is constructed are wrapped in
            // DataDecompressionException; with no compression the input is returned unchanged.
            try
            {
                if (compression == ExternCompressionEnum.GZip)
                    return new GZipDecompressedData(data);
                if (compression == ExternCompressionEnum.PKZip)
                    return new DotNetZipDecompressedData(data);
            }
            catch (Exception e)
            {
                throw new DataDecompressionException(e);
            }

            return data;
        }

        private IDataWithSize Encrypt(IDataWithSize data, ExternEncryptionEnum encryption, Certificate[] certificates)
        {
            switch (encryption)
            {
            case ExternEncryptionEnum.None:
                return data;
            case ExternEncryptionEnum.GostCipher:
                // Null is passed as the log message, so no recipient log entry is requested for
                // transport encryption.
                return this.crypt.Encrypt(data, null, certificates);
            default:
                throw new ArgumentOutOfRangeException("encryption", "Задан неподдерживаемый тип шифрования: " + encryption);
            }
        }

        private IDataWithSize Decrypt(IDataWithSize data, ExternEncryptionEnum encryption, ExternCompressionEnum compression, [NotNull] Certificate certificate)
        {
            if (encryption == ExternEncryptionEnum.None)
                throw new DocumentIsNotEcryptedException("Содержимое документа не зашифровано");
            try
            {
                var decrypted = this.crypt.Decrypt(data, certificate);
                return Decompress(decrypted, compression);
            }
            catch (DataDecompressionException)
            {
                // Decompression errors are rethrown untouched so the general handler below does
                // not relabel them as decryption errors.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including one from the crypt, becomes DataDecryptionException
                // with the encrypted input attached for recipient lookup.
                throw new DataDecryptionException(e, data);
            }
        }

        internal class DataDecryptionException : Exception
        {
            public DataDecryptionException(Exception innerException, IDataWithSize encryptedContent)
                : base(string.Empty, innerException)
            {
                // RecipientsSerials stays null when there is no content or when its size is at or
                // above MemCacheSize; only smaller content is read fully into memory to extract
                // recipient serial numbers.
                if (encryptedContent == null)
                    return;

                // Не стали вычитывать recipients из стрима: расходы на копирование в память не оправданны
                if (encryptedContent.Size >= MemoryFileCombinedStream.MemCacheSize)
                    return;

                var recipients = EncryptedContentHelper.GetRecipients(encryptedContent.ReadAllBytes());
                this.RecipientsSerials = recipients.Select(recipient => recipient.SerialNumber).ToList();
            }

            public global::System.Collections.Generic.List<string> RecipientsSerials
            {
                get; private set;
            }
        }

        internal class DataDecompressionException : Exception
        {
            public DataDecompressionException(Exception innerException)
                : base(string.Empty, innerException)
            {
            }
        }
    }
}
