/*
 * Describes one certificate replacement as a read-only pair of old and new certificates, plus the
 * usage kind it applied to.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public interface IUpdatedCertificateInfo
    {
        Certificate OldCertificate { get; }
        Certificate NewCertificate { get; }
        CertificateUsageType CertificateUsageType { get; }
    }
}
