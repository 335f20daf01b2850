/*
 * Declares lookup of stored certificates by thumbprint or serial number, where input and result
 * may both be null, and adding a certificate if it is not already present.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ICertificateManager
    {
        [CanBeNull]
        ICertificate FindCertificateByHash([CanBeNull] string thumbprint);

        [CanBeNull]
        ICertificate FindCertificateBySerialNumber([CanBeNull] string serialNumber);

        /// <summary>
        /// The certificate overload returns an ICertificate and takes an ignoreCachedValue flag
        /// defaulting to false; the byte overload returns nothing.
        /// </summary>
        [NotNull]
        ICertificate AddCertificateIfNotExists([NotNull] Certificate x509Certificate, bool ignoreCachedValue = false);

        void AddCertificateIfNotExists([NotNull] byte[] x509CertificateContent);
    }
}
