/*
 * Declares a one-method contract for recording a received document's signature, given the
 * document, its signers' certificates, a signature type, and data that holds the document together
 * with its signature.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.Cryptography;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    /// <summary>
    /// All four Save parameters are marked NotNull, so callers are expected to pass non-null
    /// values, including the certificate array.
    /// </summary>
    public interface ISignatureSaver
    {
        /// <summary>
        /// Stores the signature together with the certificates of its signers.
        /// </summary>
        void Save(
            [NotNull] IDocument document,
            [NotNull] Certificate[] signerCertificates,
            [NotNull] LandaNexSignatureType signatureType,
            [NotNull] IDataWithSize documentDataWithSignature);
    }
}
