/*
 * Picks an encryption service either from a document plus an ExternEncryptionEnum, or from a
 * circulation plus an encryption type given as a string.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    using KE.API.TransportObjects;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

    public interface IEncryptionServiceSelector
    {
        [NotNull]
        IEncryptionService SelectFor([NotNull] IDocument document, ExternEncryptionEnum encryptionType);

        /// <summary>
        /// The string encryption type is annotated NotNull, while the enum in the other overload
        /// can't be null at all.
        /// </summary>
        [NotNull]
        IEncryptionService SelectFor([NotNull] IDC dc, [NotNull] string encryptionType);
    }
}
