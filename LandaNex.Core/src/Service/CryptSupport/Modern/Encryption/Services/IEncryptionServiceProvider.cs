/*
 * Request and result carriers for IEncryptionService. Encryption takes content plus recipient
 * certificates, decryption takes content plus one certificate, and both results return
 * IDataWithSize content.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class EncryptionData
    {
        public IDataWithSize ContentToEncrypt { get; set; }
        /// <summary>
        /// The CryptoApi services reject a null or empty array; FakeEncryptionService ignores it.
        /// </summary>
        public Certificate[] EncryptionCertificates { get; set; }
    }

    public class EncryptionResult
    {
        public IDataWithSize Content { get; set; }
    }

    public class DecryptionData
    {
        public IDataWithSize ContentToDecrypt { get; set; }
        public Certificate DecryptionCertificate { get; set; }
    }

    public class DecryptionResult
    {
        public IDataWithSize Content { get; set; }
    }
}
