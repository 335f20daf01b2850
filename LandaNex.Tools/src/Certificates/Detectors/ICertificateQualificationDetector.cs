/*
 * Decides whether a non-null ICertificate is a qualified certificate.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors
{
    public interface ICertificateQualificationDetector
    {
        bool IsQualified([NotNull] ICertificate certificate);
    }
}
