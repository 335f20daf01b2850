/*
 * Looks up X509Certificate2 objects by thumbprint or by serial numbers, where each lookup may
 * return null, and checks that a Certificate exists.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    /// <summary>
    ///     Извлекает X509-сертификат из хранилища
    /// </summary>
    public interface IX509CertificateRetriever
    {
        [CanBeNull]
        System.Security.Cryptography.X509Certificates.X509Certificate2 FindCertificateInStore(string thumbprint);

        /// <summary>
        /// serials is a params array, so callers may pass one serial number or several.
        /// </summary>
        [CanBeNull]
        System.Security.Cryptography.X509Certificates.X509Certificate2 FindCertificateInStoreBySerialNumber(params string[] serials);

        void CheckCertificateExistence(Certificate certificate);
    }
}
