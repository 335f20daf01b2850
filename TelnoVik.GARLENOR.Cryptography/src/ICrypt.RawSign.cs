/*
 * Contract for hashing data and making or checking a raw signature over a stream with a given
 * certificate; VerifyRawSignature reports the result as a bool rather than returning signer
 * certificates.
 */
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography
{
    public interface IRawSignCrypt
    {
        [NotNull]
        byte[] CalculateHash([NotNull] byte[] data);

        [NotNull]
        byte[] CalculateHash([NotNull] Stream dataStream);

        void RawSign([NotNull] Stream inStream, [NotNull] Stream outStream, [NotNull] Certificate signerCertificate);

        bool VerifyRawSignature([NotNull] Stream dataStream, [NotNull] Stream signatureStream, [NotNull] Certificate certificate);
    }
}
