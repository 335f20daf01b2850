/*
 * Checks a detached signature over licence content. The crypt service's VerifySignatures yields
 * signer certificates, and the result is true only when there is exactly one certificate and it
 * passes the certificate hash check. The default constructor uses a CryptoApi crypt from
 * CryptFactory and LicenceFilesCertificateVerifierByCertificateHash.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicenceSignatureVerifier
    {
        public LicenceSignatureVerifier()
            : this(new CryptFactory().Create(CryptographyTypes.CryptoApi),
                   new LicenceFilesCertificateVerifierByCertificateHash().Verify)
        {
        }

        public LicenceSignatureVerifier([NotNull] ICrypt crypt, [NotNull] Func<Certificate, bool> licenceFilesCertificateVerifier)
        {
            if(crypt == null)
                throw new ArgumentNullException(nameof(crypt));
            if(licenceFilesCertificateVerifier == null)
                throw new ArgumentNullException(nameof(licenceFilesCertificateVerifier));
            this.crypt = crypt;
            this.licenceFilesCertificateVerifier = licenceFilesCertificateVerifier;
        }

        public bool Verify([NotNull] byte[] content, [NotNull] byte[] signature)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            if(signature == null)
                throw new ArgumentNullException(nameof(signature));
            var certificates = crypt.VerifySignatures(content, signature);
            // A null result, no certificates or more than one certificate all give false. So
            // content signed by two signers is rejected even when one of them is accepted.
            return certificates != null && certificates.Length == 1 && licenceFilesCertificateVerifier(certificates[0]);
        }

        [NotNull]
        private readonly ICrypt crypt;

        [NotNull]
        private readonly Func<Certificate, bool> licenceFilesCertificateVerifier;
    }
}
