/*
 * Encrypts and decrypts content wholly in memory with the CryptoApi cipher created for the
 * CryptoProGost2012 parameters. Each call checks its input and asks the injected factory for a new
 * cipher object. It then reads the whole payload into one byte array, runs it through the cipher
 * and wraps the resulting bytes in a MemoryData result. The type detector picks this class for
 * GOST encryption of every docflow type except Fns.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

// ReSharper disable InconsistentNaming

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class CryptoApiEncryptionService : IEncryptionService
    {
        public CryptoApiEncryptionService([NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            // The factory is required because every call builds its cipher from it.
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException("cryptographyServiceFactory");
        }

        public EncryptionResult Encrypt(EncryptionData encryptionData)
        {
            if (encryptionData == null) throw new ArgumentNullException("encryptionData");
            if (encryptionData.ContentToEncrypt == null)
                throw new ArgumentException("Необходимо указать контент, который будет шифроваться", "ContentToEncrypt");
            // An empty certificate array is rejected just like null, so content always has at
            // least one recipient.
            if (encryptionData.EncryptionCertificates == null || encryptionData.EncryptionCertificates.Length == 0)
                throw new ArgumentException("Необходимо указать сертификаты, на которые будет шифроваться контент", "EncryptionCertificates");
            // ReadAllBytes loads the entire payload, so memory use grows with content size.
            var encryptedContent = cryptographyServiceFactory.CreateCryptoApiCryptFor(CryptParameters.CryptoProGost2012).Encrypt(encryptionData.ContentToEncrypt.ReadAllBytes(), encryptionData.EncryptionCertificates);
            return new EncryptionResult
                {
                    Content = new MemoryData(encryptedContent)
                };
        }

        public DecryptionResult Decrypt(DecryptionData decryptionData)
        {
            if (decryptionData == null) throw new ArgumentNullException("decryptionData");
            // Only the content is checked here; DecryptionCertificate goes to the cipher exactly
            // as the caller set it, even if null.
            if (decryptionData.ContentToDecrypt == null)
                throw new ArgumentException("Необходимо указать контент, который будет дешифроваться", "ContentToDecrypt");
            var decryptedContent = cryptographyServiceFactory.CreateCryptoApiCryptFor(CryptParameters.CryptoProGost2012).Decrypt(decryptionData.ContentToDecrypt.ReadAllBytes(), decryptionData.DecryptionCertificate);
            return new DecryptionResult
                {
                    Content = new MemoryData(decryptedContent)
                };
        }

        /// <summary>
        /// Set once in the constructor and used by both Encrypt and Decrypt.
        /// </summary>
        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
