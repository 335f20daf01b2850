/*
 * Encrypts and decrypts through request and result objects, with one non-null data object for each
 * direction.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public interface IEncryptionService
    {
        [NotNull]
        EncryptionResult Encrypt([NotNull] EncryptionData encryptionData);

        [NotNull]
        DecryptionResult Decrypt([NotNull] DecryptionData decryptionData);
    }
}
