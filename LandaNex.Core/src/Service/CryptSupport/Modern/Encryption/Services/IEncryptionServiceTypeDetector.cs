/*
 * Returns the Type of encryption service for the same two input forms as
 * IEncryptionServiceSelector: a document with an enum, or a circulation with a string.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    using KE.API.TransportObjects;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IEncryptionServiceTypeDetector
    {
        [NotNull]
        Type DetectFor([NotNull] IDocument document, ExternEncryptionEnum encryptionType);

        [NotNull]
        Type DetectFor([NotNull] IDC dc, [NotNull] string encryptionType);
    }
}
