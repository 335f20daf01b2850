/*
 * Parses the certificate's raw bytes into the ASN.1 certificate model. It then hands lookup of a
 * subject attribute by OID to the extractor interface of the same name in the older Certificate
 * namespace. Parsing is repeated on every call, and nothing is cached. Both arguments must be
 * non-null, or ArgumentNullException is thrown.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors
{
    public class CertificateSubjectSubValueExtractor : ICertificateSubjectSubValueExtractor
    {
        public CertificateSubjectSubValueExtractor([NotNull] TelnoVik.GARLENOR.LandaNex.Tools.Certificate.ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException("certificateSubjectSubValueExtractor");
        }

        public string Extract(ICertificate certificate, Oid valueOID)
        {
            if(certificate == null)
                throw new ArgumentNullException("certificate");
            if(valueOID == null)
                throw new ArgumentNullException("valueOID");
            // RawData is read into a memory stream that is disposed once the lookup returns;
            // CertificateFactory reads from that stream.
            using(var certificateStream = new MemoryStream(certificate.RawData))
            {
                Tools.Certificate.Asn1.Certificate asn1Certificate = CertificateFactory.CreateCertificate(certificateStream);
                // Whatever the wrapped extractor returns, including null when the attribute is
                // missing, is passed back unchanged.
                return certificateSubjectSubValueExtractor.FindSubjectSubValue(asn1Certificate, valueOID);
            }
        }

        private readonly TelnoVik.GARLENOR.LandaNex.Tools.Certificate.ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;
    }
}
