/*
 * Splits a PKCS#7 signed message with several signers into single-signer messages, and joins such
 * messages back into one. Both work on the SignedData ASN.1 tree. A split clones the whole
 * structure for each signer, then swaps in that signer's info and one matching certificate. A join
 * takes the first message as a template and replaces its signer infos and certificates with those
 * collected from all inputs.
 */
using System;
using System.Collections.Generic;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    public class SignaturesProcessor
    {
        [NotNull]
        public static byte[][] SplitSignatures([NotNull] byte[] data, bool checkIssuer)
        {
            var result = new List<byte[]>();
            var signedData = new SignedData(data);
            var signerInfos = signedData.GetSignerInfos();
            foreach(var signerInfo in signerInfos)
            {
                var currentSignature = (SignedData)signedData.Clone();
                currentSignature.ReplaceSignerInfos(new[] {signerInfo});

                if(checkIssuer)
                {
                    // With checkIssuer, a certificate must match the signer's issuer name as well
                    // as its serial; otherwise the serial alone picks it. The first match is kept,
                    // and an empty result throws IndexOutOfRangeException.
                    var issuerCertificates = signedData.GetCertificates(signerInfo.GetIssuerName(), signerInfo.GetSerialNumber());
                    var issuerCertificate = issuerCertificates[0];
                    currentSignature.ReplaceCertificates(new[] {issuerCertificate});
                }
                else
                {
                    var certificates = signedData.GetCertificates(signerInfo.GetSerialNumber());
                    var certificate = certificates[0];
                    currentSignature.ReplaceCertificates(new[] {certificate});
                }
                result.Add(currentSignature.Serialize());
            }
            return result.ToArray();
        }

        [NotNull]
        public static byte[] JoinSignatures([NotNull] params byte[][] signatures)
        {
            if(signatures.Length == 0)
                throw new ArgumentException();

            var signerInfos = new List<SignerInfo>();
            var certificates = new List<X509Certificate>();

            foreach(var signature in signatures)
            {
                var signedData = new SignedData(signature);
                signerInfos.AddRange(signedData.GetSignerInfos());
                certificates.AddRange(signedData.GetCertificates());
            }

            // Content and all other fields come from the first signature. Certificates are
            // appended without removing duplicates, so a certificate present in two inputs ends up
            // twice.
            var result = new SignedData(signatures[0]);
            result.ReplaceSignerInfos(signerInfos.ToArray());
            result.ReplaceCertificates(certificates.ToArray());
            return result.Serialize();
        }
    }
}
