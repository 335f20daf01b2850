/*
 * Builds a person's name string from a certificate's subject attributes. A qualification check
 * decides whether the given name is added to the surname.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
    public class CertificateFIOProvider : ICertificateFIOProvider
    {
        private readonly ICertificateQualificationDetector certificateQualificationDetector;
        private readonly ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;

        public CertificateFIOProvider(
            [NotNull] ICertificateQualificationDetector certificateQualificationDetector,
            [NotNull] ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.certificateQualificationDetector = certificateQualificationDetector ?? throw new ArgumentNullException(nameof(certificateQualificationDetector));
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException(nameof(certificateSubjectSubValueExtractor));
        }

        public string GetOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            var surname = ExtractSubjectSubValue(certificate, KnownDnAttributes.Surname);
            // With no surname, the common name is returned as is, skipping both the qualification
            // check and the underscore replacement below.
            if (string.IsNullOrWhiteSpace(surname))
                return ExtractSubjectSubValue(certificate, KnownDnAttributes.CommonName);
            // For a non-qualified certificate, only the surname attribute is returned, untouched.
            if (!certificateQualificationDetector.IsQualified(certificate))
                return surname;

            var name = ExtractSubjectSubValue(certificate, KnownDnAttributes.GivenName);
            // Surname and given name are joined with one space, and every underscore becomes a
            // space: surname "Ivanov" and given name "Ivan_Petrovich" give "Ivanov Ivan
            // Petrovich". A null given name gives the surname followed by a single space.
            return (surname + " " + name).Replace('_', ' ');
        }

        private string ExtractSubjectSubValue(ICertificate certificate, Oid oid)
        {
            return certificateSubjectSubValueExtractor.Extract(certificate, oid);
        }
    }
}
