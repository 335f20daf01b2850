/*
 * Checks that content carries exactly one signature, found through ICrypt.VerifySignatures, and
 * optionally that the signer is in a given certificate list. The public constructor passes null
 * for that list, so instances made through it enforce only the one-signer rule.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SignatureVerifier : ISignatureVerifier
    {
        public SignatureVerifier(ICrypt crypt)
            : this(crypt, null)
        {
        }

        private SignatureVerifier(ICrypt crypt, [CanBeNull] Certificate[] senderCertificates)
        {
            this.crypt = crypt;
            this.senderCertificates = senderCertificates;
        }

        public void VerifySignatures(byte[] content, byte[] signatures)
        {
            var certificates = crypt.VerifySignatures(content, signatures);
            // Zero signers and several signers both fail here with a plain Exception; for example,
            // content signed with two certificates is rejected.
            if (certificates.Length != 1)
            {
                throw new Exception("Содержимое должно быть подписано ровно одним сертификатом");
            }
            var certificate = certificates[0];
            // Array.IndexOf matches using the certificate's Equals, so this check depends on how
            // Certificate defines equality.
            if (senderCertificates != null && Array.IndexOf(senderCertificates, certificate) == -1)
            {
                throw new Exception($"Сертификат, которым подписано содержимое, не найден среди доверенных сертификатов: {certificate}");
            }
        }

        private readonly ICrypt crypt;
        [CanBeNull]
        private readonly Certificate[] senderCertificates;
    }
}
