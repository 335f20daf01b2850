/*
 * Maps LandaNexCryptographyType to and from three outside forms: the CryptographyTypes constants,
 * the extern encryption enum and the Format4 EncryptionType enum. Each method handles a fixed set
 * of values and throws ArgumentException naming the value for anything else, so an unmapped value
 * fails at conversion instead of passing through.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class CryptographyTypeConverter : ICryptographyTypeConverter
    {
        public LandaNexCryptographyType ToLandaNexCryptographyType(CryptographyType cryptographyType)
        {
            // CryptographyType is a reference type that is compared with Equals against each
            // CryptographyTypes constant in turn; null is rejected first so that none of those
            // comparisons receives it.
            if (cryptographyType == null)
            {
                throw new ArgumentNullException("cryptographyType");
            }
            // CryptoApiWithNoEncryption maps to None, and ToCryptographyType maps None back to it,
            // so the two methods round-trip for all three supported values.
            if (CryptographyTypes.CryptoApiWithNoEncryption.Equals(cryptographyType))
            {
                return LandaNexCryptographyType.None;
            }
            if (CryptographyTypes.Capicom.Equals(cryptographyType))
            {
                return LandaNexCryptographyType.Capicom;
            }
            if (CryptographyTypes.CryptoApi.Equals(cryptographyType))
            {
                return LandaNexCryptographyType.CryptoApi;
            }
            throw new ArgumentException($"Неподдерживаемый тип криптографии: '{cryptographyType}'");
        }

        public CryptographyType ToCryptographyType(LandaNexCryptographyType cryptographyType)
        {
            switch (cryptographyType)
            {
                case LandaNexCryptographyType.None:
                    return CryptographyTypes.CryptoApiWithNoEncryption;
                case LandaNexCryptographyType.Capicom:
                    return CryptographyTypes.Capicom;
                case LandaNexCryptographyType.CryptoApi:
                    return CryptographyTypes.CryptoApi;
                default:
                    throw new ArgumentException($"Неподдерживаемый тип криптографии: '{cryptographyType}'");
            }
        }

        /// <summary>
        /// The extern enum has no Capicom case; None and GostCipher are the only values that map.
        /// </summary>
        public LandaNexCryptographyType ToLandaNexCryptographyType(KE.API.TransportObjects.ExternEncryptionEnum externEncryption)
        {
            switch (externEncryption)
            {
                case KE.API.TransportObjects.ExternEncryptionEnum.None:
                    return LandaNexCryptographyType.None;
                // GostCipher pairs with CryptoApi both here and in ToExternEncryptionEnum, so the
                // two methods round-trip for None and CryptoApi.
                case KE.API.TransportObjects.ExternEncryptionEnum.GostCipher:
                    return LandaNexCryptographyType.CryptoApi;
                default:
                    throw new ArgumentException($"Неподдерживаемый тип криптографии: '{externEncryption}'");
            }
        }

        public KE.API.TransportObjects.ExternEncryptionEnum ToExternEncryptionEnum(LandaNexCryptographyType cryptographyType)
        {
            // Capicom has no case and reaches the default branch, so
            // ToExternEncryptionEnum(LandaNexCryptographyType.Capicom) throws ArgumentException.
            switch (cryptographyType)
            {
                case LandaNexCryptographyType.None:
                    return KE.API.TransportObjects.ExternEncryptionEnum.None;
                case LandaNexCryptographyType.CryptoApi:
                    return KE.API.TransportObjects.ExternEncryptionEnum.GostCipher;
                default:
                    throw new ArgumentException($"Неподдерживаемый тип криптографии: '{cryptographyType}'");
            }
        }

        public LandaNexCryptographyType ToLandaNexCryptographyType(Channel.Format4.EncryptionType encryptionType)
        {
            // The Format4 enum has a case for each of None, Capicom and CryptoApi, and
            // ToEncryptionType below is its exact inverse.
            switch (encryptionType)
            {
                case Channel.Format4.EncryptionType.None:
                    return LandaNexCryptographyType.None;
                case Channel.Format4.EncryptionType.Capicom:
                    return LandaNexCryptographyType.Capicom;
                case Channel.Format4.EncryptionType.CryptoApi:
                    return LandaNexCryptographyType.CryptoApi;
                default:
                    throw new ArgumentException($"Неподдерживаемый тип криптографии: '{encryptionType}'");
            }
        }

        public Channel.Format4.EncryptionType ToEncryptionType(LandaNexCryptographyType cryptographyType)
        {
            switch (cryptographyType)
            {
                case LandaNexCryptographyType.None:
                    return Channel.Format4.EncryptionType.None;
                case LandaNexCryptographyType.Capicom:
                    return Channel.Format4.EncryptionType.Capicom;
                case LandaNexCryptographyType.CryptoApi:
                    return Channel.Format4.EncryptionType.CryptoApi;
                default:
                    throw new ArgumentException($"Неподдерживаемый тип криптографии: '{cryptographyType}'");
            }
        }
    }
}
