/*
 * Finds a certificate's INN by passing subject attribute values through the injected INN parser.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
    public class CertificateInnProvider : ICertificateInnProvider
    {
        private readonly IInnParser innParser;
        private readonly ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;

        public CertificateInnProvider(
            [NotNull] IInnParser innParser,
            [NotNull] ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.innParser = innParser ?? throw new ArgumentNullException(nameof(innParser));
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException(nameof(certificateSubjectSubValueExtractor));
        }

        public string GetOrDefault(ICertificate certificate)
        {
            // This local function captures certificate; it is called only after the null check
            // below.
            string GetOrDefaultFor(Oid oid)
            {
                return innParser.Parse(ExtractSubjectSubValue(certificate, oid));
            }

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            
            // The legal-entity INN attribute is tried first, and the individual one only when the
            // parser returns null for the first; if both give null, null is returned. An empty but
            // non-null string from the first parse stops the fallback, since ?? reacts only to
            // null.
            return GetOrDefaultFor(KnownDnAttributes.InnLegalEntity) ?? GetOrDefaultFor(KnownDnAttributes.InnIndividual);
        }

        private string ExtractSubjectSubValue(ICertificate certificate, Oid oid)
        {
            return certificateSubjectSubValueExtractor.Extract(certificate, oid);
        }
    }
}
