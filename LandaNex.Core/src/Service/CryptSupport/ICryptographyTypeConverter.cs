/*
 * Maps LandaNexCryptographyType to and from three external types (CryptographyType,
 * ExternEncryptionEnum and EncryptionType), with one method for each direction.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    using KE.API.TransportObjects;

    /// <summary>
    ///     конверт между типами шифрования
    /// </summary>
    public interface ICryptographyTypeConverter
    {
        /// <summary>
        /// Converts between LandaNexCryptographyType and the external cryptography, encryption and
        /// transport enums.
        /// </summary>
        LandaNexCryptographyType ToLandaNexCryptographyType([NotNull] CryptographyType cryptographyType);
        /// <summary>
        /// Only the CryptographyType pair is annotated NotNull, on the argument and here on the
        /// result.
        /// </summary>
        [NotNull]
        CryptographyType ToCryptographyType(LandaNexCryptographyType cryptographyType);
        /// <summary>
        /// The ExternEncryptionEnum pair matches the enum that IEncryptionServiceSelector takes
        /// together with a document.
        /// </summary>
        LandaNexCryptographyType ToLandaNexCryptographyType(ExternEncryptionEnum externEncryption);
        ExternEncryptionEnum ToExternEncryptionEnum(LandaNexCryptographyType cryptographyType);
        LandaNexCryptographyType ToLandaNexCryptographyType(EncryptionType encryptionType);
        EncryptionType ToEncryptionType(LandaNexCryptographyType cryptographyType);
    }
}
