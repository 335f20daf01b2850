/*
 * Decrypts downloaded document content with the DC's decryption certificate. Decrypt picks an
 * encryption service from the DC and the content's EncryptionType. It gets the account's
 * decryption certificate from the provider selected for the DC, then returns the decrypted data. A
 * cryptography-library DecryptionException is rethrown as the nested DecryptionException. That
 * exception carries the document and the certificate serial numbers extracted from the encrypted
 * content.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class DocumentContentDecryptor : IDocumentContentDecryptor
    {
        public DocumentContentDecryptor([NotNull] IEncryptionServiceSelector encryptionServiceSelector,
                                        [NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector,
                                        [NotNull] IDecryptionCertificatesSerialNumbersExtractor serialNumbersExtractor)
        {
            this.encryptionServiceSelector = encryptionServiceSelector ?? throw new ArgumentNullException("encryptionServiceSelector");
            this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException("encryptionCertificatesProviderSelector");
            this.serialNumbersExtractor = serialNumbersExtractor ?? throw new ArgumentNullException("serialNumbersExtractor");
        }

        public IDataWithSize Decrypt(IAccount account, IDC dc, Models.LandaNexDocument document, DownloadedContent downloadedContent)
        {
            if (account == null) throw new ArgumentNullException("account");
            if (dc == null) throw new ArgumentNullException("dc");
            if (document == null) throw new ArgumentNullException("document");
            if (downloadedContent == null) throw new ArgumentNullException("downloadedContent");

            try
            {
                // The selector and certificate lookups also sit inside the try, but only the
                // library DecryptionException is translated; any other exception from them
                // propagates unchanged.
                var encryptionService = encryptionServiceSelector.SelectFor(dc, downloadedContent.EncryptionType);
                var encryptionCertificate = encryptionCertificatesProviderSelector.SelectFor(dc).GetDecryptionCryptographyCertificate(account, dc);

                var decryptionData = new DecryptionData
                    {
                        ContentToDecrypt = downloadedContent.Content,
                        DecryptionCertificate = encryptionCertificate
                    };

                // Only the Content of the decryption result is returned to the caller.
                return encryptionService.Decrypt(decryptionData).Content;
            }
            catch (TelnoVik.GARLENOR.Cryptography.DecryptionException decryptionException)
            {
                // Serial numbers are read from the still-encrypted content so the error reports
                // the certificates found in it; the library exception is kept as the inner
                // exception.
                throw new DecryptionException(decryptionException, document, serialNumbersExtractor.ExtractFrom(downloadedContent.Content));
            }
        }

        private readonly IEncryptionServiceSelector encryptionServiceSelector;
        private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;
        private readonly IDecryptionCertificatesSerialNumbersExtractor serialNumbersExtractor;

        /// <summary>
        /// Raised by Decrypt in place of the library exception. The document and the serial-number
        /// array are required, while the inner exception may be null.
        /// </summary>
        public class DecryptionException : Exception
        {
            public DecryptionException([CanBeNull] TelnoVik.GARLENOR.Cryptography.DecryptionException innerException, [NotNull] Models.LandaNexDocument document, [NotNull] string[] decryptionCertificatesSerialNumbers)
                : base("Ошибка при попытке дешифровать документ", innerException)
            {
                Document = document ?? throw new ArgumentNullException("document");
                DecryptionCertificatesSerialNumbers = decryptionCertificatesSerialNumbers ?? throw new ArgumentNullException("decryptionCertificatesSerialNumbers");
            }

            public Models.LandaNexDocument Document { get; }
            public string[] DecryptionCertificatesSerialNumbers { get; }
        }
    }
}
