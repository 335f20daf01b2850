using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
#pragma warning disable 618
    /// <summary>
    /// The older callers' crypts, made by the crypt factory: an Extern API document not encrypted is signed
    /// through CryptoAPI and left as it is.
    /// </summary>
    public class CryptServiceOld : ICryptServiceOld
#pragma warning restore 618
    {
        public CryptServiceOld([NotNull] ICryptFactory cryptFactory)
        {
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException("cryptFactory");
        }

        public ICrypt CreateCrypt(ExternEncryptionEnum encryptionType)
        {
            return CreateCrypt(encryptionType == ExternEncryptionEnum.None ? CryptographyTypes.CryptoApiWithNoEncryption : CryptographyTypes.CryptoApi);
        }

        public ICrypt CreateCrypt(CryptographyType cryptographyType)
        {
            return cryptFactory.Create(cryptographyType);
        }

        private readonly ICryptFactory cryptFactory;
    }
}
