/*
 * Declares signing a document with a certificate under a chosen cryptography type and signature
 * type, plus a factory that builds the signer.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDocumentSigner
    {
        ISignature GetSignatureForDocument(LandaNexCryptographyType cryptographyType, [NotNull] IDocument document, [NotNull] Certificate certificate, [NotNull] SignatureTypeObsolete signatureType);

        /// <summary>
        /// Takes the same inputs as GetSignatureForDocument and differs only in producing the
        /// attached kind of signature.
        /// </summary>
        ISignature GetAttachedSignatureForDocument(LandaNexCryptographyType cryptographyType, [NotNull] IDocument document, [NotNull] Certificate certificate, [NotNull] SignatureTypeObsolete signatureType);
    }

    public interface IDocumentSignerFactory
    {
        /// <summary>
        /// Annotated NotNull, so callers can use the returned signer without a null check.
        /// </summary>
        [NotNull]
        IDocumentSigner Create(bool tryUseStreaming);
    }
}
