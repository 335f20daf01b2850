/*
 * Creates crypt objects through the injected factory. It accepts either a cryptography type
 * directly, or a transport encryption value that the converter first maps to a cryptography type.
 * Both dependencies are required, and the constructor throws ArgumentNullException if either is
 * null. Apart from these two references, the class holds no state.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    /// <summary>
    /// The crypts of the older callers, made by the crypt factory: by the cryptography type, or by the transport
    /// encryption through its cryptography type.
    /// </summary>
    [Obsolete("Use CryptService and TrustworthySignCryptService")]
    public class CryptServiceOld : ICryptServiceOld
    {
        public CryptServiceOld([NotNull] ICryptFactory cryptFactory, [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
        {
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException(nameof(cryptFactory));
            this.cryptographyTypeConverter = cryptographyTypeConverter ?? throw new ArgumentNullException(nameof(cryptographyTypeConverter));
        }

        public ICrypt CreateCrypt(ExternEncryptionEnum encryptionType)
        {
            // Both overloads end in the same factory call; this overload only adds the mapping
            // step before it.
            return cryptFactory.Create(cryptographyTypeConverter.ToLandaNexCryptographyType(encryptionType));
        }

        public ICrypt CreateCrypt(CryptographyType cryptographyType)
        {
            return cryptFactory.Create(cryptographyType);
        }

        private readonly ICryptFactory cryptFactory;
        private readonly ICryptographyTypeConverter cryptographyTypeConverter;
    }
}
