/*
 * Implements IFindCertificatePolicy by passing each hash lookup straight to one stores manager,
 * held for the policy's lifetime.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    /// <summary>
    /// Certificate lookup policy backed by the local stores; the parameterless constructor uses
    /// CertificatesStoresManager.
    /// </summary>
    public class FindCertificateExtendedPolicy : IFindCertificatePolicy
    {
        public FindCertificateExtendedPolicy()
            : this(new CertificatesStoresManager())
        {
        }

        public FindCertificateExtendedPolicy([NotNull] ICertificatesStoresManager certificatesStoresManager)
        {
            // A null manager is rejected here so that FindByHash never has to check for it.
            if (certificatesStoresManager == null)
                throw new ArgumentNullException("certificatesStoresManager");
            this.certificatesStoresManager = certificatesStoresManager;
        }

        public Certificate FindByHash(byte[] certificateHash)
        {
            // The hash is forwarded unchanged, and what a missing certificate yields is left to
            // the stores manager.
            return certificatesStoresManager.FindCertificateByHash(certificateHash);
        }

        private readonly ICertificatesStoresManager certificatesStoresManager;
    }
}
