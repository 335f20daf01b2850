/*
 * Obsolete factory for ICrypt instances, chosen by an ExternEncryptionEnum or a CryptographyType;
 * both overloads are annotated never null, and each use warns at compile time.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [Obsolete("Use CryptService and TrustworthySignCryptService")]
    public interface ICryptServiceOld
    {
        [NotNull]
        ICrypt CreateCrypt(ExternEncryptionEnum encryptionType);

        [NotNull]
        ICrypt CreateCrypt(CryptographyType cryptographyType);
    }
}
