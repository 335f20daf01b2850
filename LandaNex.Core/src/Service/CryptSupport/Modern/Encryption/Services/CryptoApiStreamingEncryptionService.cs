/*
 * Does the same GOST 2012 CryptoApi encryption and decryption as the in-memory service, but moves
 * data through streams instead of building a byte array of the input. Each call opens a read
 * stream on the input and a writable stream on a new DataBuilder. The factory's stream cipher
 * copies from one stream to the other. Only after both streams are disposed does the call take the
 * built data as its result. The type detector picks this class for Fns docflows.
 */
using System;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class CryptoApiStreamingEncryptionService : IEncryptionService
    {
        public CryptoApiStreamingEncryptionService([NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException("cryptographyServiceFactory");
        }


        public EncryptionResult Encrypt(EncryptionData encryptionData)
        {
            if (encryptionData == null) throw new ArgumentNullException("encryptionData");
            if (encryptionData.ContentToEncrypt == null)
                throw new ArgumentException("Необходимо указать контент, который будет шифроваться", "ContentToEncrypt");
            if (encryptionData.EncryptionCertificates == null || encryptionData.EncryptionCertificates.Length == 0)
                throw new ArgumentException("Необходимо указать сертификаты, на которые будет шифроваться контент", "EncryptionCertificates");
            // The builder collects the cipher output; its data is read only after the writable
            // stream has been closed.
            var result = new DataBuilder();
            using (var inputStream = encryptionData.ContentToEncrypt.GetStream())
            {
                // The nested using closes the output stream before GetData runs below, so the
                // builder holds the finished output and not a partial one.
                using (var outputStream = result.GetWritableStream())
                {
                    cryptographyServiceFactory.CreateCryptoApiStreamCryptFor(CryptParameters.CryptoProGost2012).Encrypt(inputStream, outputStream, encryptionData.EncryptionCertificates);
                }
            }
            return new EncryptionResult()
                {
                    Content = result.GetData()
                };
        }

        public DecryptionResult Decrypt(DecryptionData decryptionData)
        {
            if (decryptionData == null) throw new ArgumentNullException("decryptionData");
            // As in the in-memory service, only the content is checked and DecryptionCertificate
            // is passed on unchecked.
            if (decryptionData.ContentToDecrypt == null)
                throw new ArgumentException("Необходимо указать контент, который будет дешифроваться", "ContentToDecrypt");
            var result = new DataBuilder();
            using (var inputStream = decryptionData.ContentToDecrypt.GetStream())
            {
                using (var outputStream = result.GetWritableStream())
                {
                    // The trailing false is passed to the stream cipher unchanged.
                    cryptographyServiceFactory.CreateCryptoApiStreamCryptFor(CryptParameters.CryptoProGost2012).Decrypt(inputStream, outputStream, decryptionData.DecryptionCertificate, false);
                }
            }
            return new DecryptionResult()
                {
                    Content = result.GetData()
                };
        }

        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
