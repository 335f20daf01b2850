/*
 * Builds a GnivcCryptAdapter over a new Crypt on each call. All of these share one
 * FindCertificateExtendedPolicy created with the factory, and the decryption variant has no user
 * certificate.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.Gnivc;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    [Obsolete]
    public class GnivcCryptFactory : IGnivcCryptFactory
    {
        public GnivcCryptFactory()
        {
            certificatePolicy = new FindCertificateExtendedPolicy();   
        }

        public ICrypt Create(Certificate userCertificate)
        {
            return new GnivcCryptAdapter(new Crypt(certificatePolicy), userCertificate);
        }

        public ICrypt CreateForDecryption()
        {
            // The adapter gets a null user certificate and a fresh certificate-store manager.
            return new GnivcCryptAdapter(new Crypt(certificatePolicy));
        }

        #region Private part

        private readonly FindCertificateExtendedPolicy certificatePolicy;
        #endregion
    }
}
