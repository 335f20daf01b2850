/*
 * Maps a non-null certificate to a single CertificateType value, which may be Unknown.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors
{
    public interface ICertificateTypeDetector
    {
        CertificateType Detect([NotNull] ICertificate certificate);
    }
}
