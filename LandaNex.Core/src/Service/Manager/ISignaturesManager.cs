/*
 * Declares storage of document signatures, each tying together a document, a certificate, a
 * signature type and the signature data. The stored content can be read back by signature id.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ISignaturesManager
    {
        /// <summary>
        /// The three obsolete overloads take raw byte arrays and older type enums. Their attributes
        /// name the replacement methods declared below.
        /// </summary>
        [System.Obsolete("Use SaveSignatureOrGetExisting")]
        ISignature AddSignatureIfNotExists(IDocument document, ICertificate certificate, SignatureType signatureType, byte[] signatureData);

        [System.Obsolete("Use SaveSignature")]
        ISignature AddSignature(IDocument document, ICertificate certificate, SignatureType signatureType, byte[] signatureData);

        [System.Obsolete("Use SaveSignatureOrGetExisting")]
        ISignature AddSignatureIfNotExists(IDocument document, ICertificate certificate, SignatureTypeObsolete signatureType, byte[] signatureData);

        [NotNull]
        ISignature SaveSignatureOrGetExisting(
            [NotNull] IDocument document,
            [NotNull] ICertificate certificate,
            [NotNull] LandaNexSignatureType signatureType,
            [NotNull] IDataWithSize signatureData);

        [NotNull]
        ISignature SaveSignature(
            [NotNull] IDocument document,
            [NotNull] ICertificate certificate,
            [NotNull] LandaNexSignatureType signatureType,
            [NotNull] IDataWithSize signatureData);

        /// <summary>
        /// This result is declared never null, so an unknown id is not reported by returning null.
        /// </summary>
        [NotNull]
        IDocumentContent GetSignatureContent(Guid signatureId);
    }
}
