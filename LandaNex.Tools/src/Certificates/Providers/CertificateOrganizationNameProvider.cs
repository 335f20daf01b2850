/*
 * Finds the organization name for a certificate according to its detected type. Legal entities
 * yield the subject Organization attribute. Individual businessmen yield the Organization
 * attribute when the certificate is not qualified. A qualified one yields the common name prefixed
 * with "ИП ". Persons and certificates of unknown type yield null. Type detection, qualification
 * and attribute extraction are all injected, and each call runs detection again.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
    public class CertificateOrganizationNameProvider : ICertificateOrganizationNameProvider
    {
        public CertificateOrganizationNameProvider
            ([NotNull] ICertificateTypeDetector certificateTypeDetector,
             [NotNull] ICertificateQualificationDetector certificateQualificationDetector,
             [NotNull] ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException("certificateTypeDetector");
            this.certificateQualificationDetector = certificateQualificationDetector ?? throw new ArgumentNullException("certificateQualificationDetector");
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException("certificateSubjectSubValueExtractor");
        }

        public string GetOrDefault(ICertificate certificate)
        {
            if(certificate == null)
                throw new ArgumentNullException("certificate");
            // Type detection reads the INN and OGRN values again on every call; nothing is cached
            // between calls.
            CertificateType certificateType = certificateTypeDetector.Detect(certificate);
            switch(certificateType)
            {
            case CertificateType.LegalEntity:
                return ExtractSubjectSubValue(certificate, KnownDnAttributes.Organization);
            case CertificateType.IndividualBusinessman:
                return GetForIndividualBusinessmanOrDefault(certificate);
            case CertificateType.Person:
                return null;
            case CertificateType.Unknown:
                return null;
            default:
                // This branch is reached only for a CertificateType value not listed above.
                throw new ArgumentException(string.Format("Неизвестный тип сертификата: '{0}'", certificateType), "certificate");
            }
        }

        private string GetForIndividualBusinessmanOrDefault(ICertificate certificate)
        {
            // For a non-qualified certificate, the Organization attribute is returned as stored,
            // with no prefix handling.
            if(!certificateQualificationDetector.IsQualified(certificate))
            {
                return ExtractSubjectSubValue(certificate, KnownDnAttributes.Organization);
            }

            string commonName = ExtractSubjectSubValue(certificate, KnownDnAttributes.CommonName);
            // The prefix is added only when it is missing, and the check ignores case. Example: CN
            // "X" becomes "ИП X", while CN "ип X" is returned unchanged.
            if(!string.IsNullOrWhiteSpace(commonName) && commonName.StartsWithIgnoreCase(individualBusinessmanOrgNamePrefix))
            {
                return commonName;
            }
            // A null or blank common name still gets the prefix. String concatenation treats null
            // as empty, so a null CN yields "ИП ".
            return individualBusinessmanOrgNamePrefix + commonName;
        }

        private string ExtractSubjectSubValue(ICertificate certificate, Oid oid)
        {
            return certificateSubjectSubValueExtractor.Extract(certificate, oid);
        }

        private readonly ICertificateTypeDetector certificateTypeDetector;
        private readonly ICertificateQualificationDetector certificateQualificationDetector;
        private readonly ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;
        /// <summary>
        /// The prefix includes its trailing space, so the name starts right after it.
        /// </summary>
        private const string individualBusinessmanOrgNamePrefix = "ИП ";
    }
}
