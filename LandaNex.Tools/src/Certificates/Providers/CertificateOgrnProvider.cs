/*
 * Reads an OGRN from a certificate's subject, with one method for the legal-entity attribute and
 * one for the individual-businessman attribute. Neither checks the certificate type, so the caller
 * picks which attribute to ask for. The extracted value is returned without parsing.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
    public class CertificateOgrnProvider : ICertificateOgrnProvider
    {
        private readonly ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;

        public CertificateOgrnProvider(
            [NotNull] ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException(nameof(certificateSubjectSubValueExtractor));
        }

        /// <summary>
        /// Returns whatever the extractor gives for the legal-entity OGRN attribute, unlike the INN
        /// path, which runs its value through a parser.
        /// </summary>
        public string GetForLegalEntityOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            return ExtractSubjectSubValue(certificate, KnownDnAttributes.OgrnLegalEntity);
        }

        /// <summary>
        /// Does the same lookup against the individual-businessman attribute; no fallback to the
        /// legal-entity attribute is tried.
        /// </summary>
        public string GetForIndividualBusinessmanOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            return ExtractSubjectSubValue(certificate, KnownDnAttributes.OgrnIndividualBusinessman);
        }

        private string ExtractSubjectSubValue(ICertificate certificate, Oid oid)
        {
            return certificateSubjectSubValueExtractor.Extract(certificate, oid);
        }
    }
}
