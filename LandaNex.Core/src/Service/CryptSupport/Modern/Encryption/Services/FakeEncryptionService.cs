/*
 * Pass-through service for the None encryption kind. Both methods return the caller's own content
 * object, with no copy and no cryptography. It does no argument checks, so a null request fails on
 * member access.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class FakeEncryptionService : IEncryptionService
    {
        public EncryptionResult Encrypt(EncryptionData encryptionData)
        {
            return new EncryptionResult
                {
                    Content = encryptionData.ContentToEncrypt
                };
        }

        public DecryptionResult Decrypt(DecryptionData decryptionData)
        {
            return new DecryptionResult
                {
                    Content = decryptionData.ContentToDecrypt
                };
        }
    }
}
