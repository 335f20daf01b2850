/*
 * Turns a question about a certificate into a question about its ASN.1 model; the injected
 * detector is the only state held, so nothing parsed is kept between calls.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors
{
    /// <summary>
    /// Adapter that parses the raw bytes into the ASN.1 certificate on each call and asks the inner
    /// detector whether it is qualified.
    /// </summary>
    public class CertificateQualificationDetector : ICertificateQualificationDetector
    {
        public CertificateQualificationDetector([NotNull] IQualifiedCertificateDetector qualifiedCertificateDetector)
        {
            // Fails when the object is built, rather than on the first IsQualified call, when no
            // inner detector is given.
            this.qualifiedCertificateDetector = qualifiedCertificateDetector ?? throw new ArgumentNullException("qualifiedCertificateDetector");
        }

        public bool IsQualified(ICertificate certificate)
        {
            if(certificate == null)
                throw new ArgumentNullException("certificate");
            // The stream exists only for parsing and is disposed before the answer is returned,
            // even when parsing throws.
            using(var certificateStream = new MemoryStream(certificate.RawData))
            {
                Tools.Certificate.Asn1.Certificate asn1Certificate = CertificateFactory.CreateCertificate(certificateStream);
                return qualifiedCertificateDetector.IsQualifiedCertificate(asn1Certificate);
            }
        }

        private readonly IQualifiedCertificateDetector qualifiedCertificateDetector;
    }
}
