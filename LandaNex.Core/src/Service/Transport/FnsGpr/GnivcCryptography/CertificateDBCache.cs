/*
 * Backs the certificate cache with the database through the certificate manager. Add stores a
 * certificate unless it already exists there. Find looks a certificate up by thumbprint and
 * returns its X509 form, or null when nothing is stored.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public class CertificateDBCache : ICertificateCache
    {
        public CertificateDBCache([NotNull] ICertificateManager certificateManager)
        {
            if (certificateManager == null)
                throw new ArgumentNullException("certificateManager");

            this.certificateManager = certificateManager;
        }

        public void Add([NotNull] Certificate certificate)
        {
            certificateManager.AddCertificateIfNotExists(certificate, false);
        }

        [CanBeNull]
        public Certificate Find([NotNull] string thumbPrint)
        {
            var certificateInDB = certificateManager.FindCertificateByHash(thumbPrint);
            // A missing database record yields null here, not an exception from
            // GetX509Certificate.
            return certificateInDB == null ? null : certificateInDB.GetX509Certificate();
        }

        private readonly ICertificateManager certificateManager;
    }
}
