/*
 * Answers questions about a Cryptography.Certificate: its INN, KPP, FIO, organization name, OGRN,
 * FSS registration number, common name and qualified status. Most lookups wrap the certificate in
 * the Certificates.Certificate type and delegate to ICertificatePropertyFacade. The rest serialize
 * the certificate, reparse it into the Asn1 model and read one subject attribute through
 * ICertificateSubjectSubValueExtractor, sometimes checking the value against a regular expression.
 * The qualified check goes through IQualifiedCertificateDetector.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers;
using ICertificate = TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Certificate;
using CertificateSubjectSubValueExtractor0 = TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors.CertificateSubjectSubValueExtractor;
using CertificateSubjectSubValueExtractor1 = TelnoVik.GARLENOR.LandaNex.Tools.Certificate.CertificateSubjectSubValueExtractor;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers
{
    [Obsolete("jsmith. Use ICertificatePropertyFacade")]
    public class CertificateHelper : ICertificateHelper
    {
        /// <summary>
        /// Builds the default object graph by hand. One Asn1 subject extractor is wrapped by the
        /// Certificates extractor that all providers share. The same QualifiedCertificateDetector
        /// instance backs both the facade's qualification detector and this helper's own qualified
        /// check.
        /// </summary>
        public CertificateHelper()
        {
            var qualifiedCertificateDetectorNew = new Certificate.QualifiedCertificateDetector();
            var certificateSubjectSubValueExtractor1 = new CertificateSubjectSubValueExtractor1();
            var certificateQualificationDetectorNew = new CertificateQualificationDetector(qualifiedCertificateDetectorNew);
            var certificateSubjectSubValueExtractor0 = new CertificateSubjectSubValueExtractor0(certificateSubjectSubValueExtractor1);
            var certificateInnProvider = new CertificateInnProvider(new InnParser(), certificateSubjectSubValueExtractor0);
            var certificateOgrnProvider = new CertificateOgrnProvider(certificateSubjectSubValueExtractor0);
            var certificateTypeDetector = new CertificateTypeDetector(certificateInnProvider, certificateOgrnProvider);
            var certificateInnKppProvider = new CertificateInnKppProvider(new InnKppParser(), certificateInnProvider, certificateSubjectSubValueExtractor0);
            var certificateFIOProvider = new CertificateFIOProvider(certificateQualificationDetectorNew, certificateSubjectSubValueExtractor0);
            var certificateOrganizationNameProvider = new CertificateOrganizationNameProvider(certificateTypeDetector, certificateQualificationDetectorNew, certificateSubjectSubValueExtractor0);
            certificatePropertyFacade = new CertificatePropertyFacade(certificateTypeDetector, certificateInnProvider, certificateInnKppProvider, certificateFIOProvider, certificateOrganizationNameProvider);
            qualifiedCertificateDetector = qualifiedCertificateDetectorNew;
            subjectSubValueExtractor = certificateSubjectSubValueExtractor1;
        }

        /// <summary>
        /// Takes the three collaborators directly; each must be non-null, or ArgumentNullException
        /// is thrown.
        /// </summary>
        public CertificateHelper([NotNull] ICertificatePropertyFacade certificatePropertyFacade, [NotNull] IQualifiedCertificateDetector qualifiedCertificateDetector, [NotNull] ICertificateSubjectSubValueExtractor subjectSubValueExtractor)
        {
            this.certificatePropertyFacade = certificatePropertyFacade ?? throw new ArgumentNullException("certificatePropertyFacade");
            this.qualifiedCertificateDetector = qualifiedCertificateDetector ?? throw new ArgumentNullException("qualifiedCertificateDetector");
            this.subjectSubValueExtractor = subjectSubValueExtractor ?? throw new ArgumentNullException("subjectSubValueExtractor");
        }

        /// <summary>
        /// Like the other facade-backed lookups, a null certificate throws ArgumentNullException
        /// before the certificate is wrapped in the Certificates.Certificate type.
        /// </summary>
        public bool IsLegalEntityOrIndividualBusinessman(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            return certificatePropertyFacade.IsLegalEntityOrIndividualBusinessman(new ICertificate(certificate));
        }

        /// <summary>
        /// Renders each byte as two lowercase hex digits in input order; for example {0x0A, 0xFF}
        /// gives "0aff". The initial capacity of 40 fits a 20-byte hash, and longer input just
        /// grows the builder. An empty array gives an empty string.
        /// </summary>
        public string GetThumbprint(byte[] certificateHash)
        {
            if(certificateHash == null) throw new ArgumentNullException("certificateHash");
            var builder = new StringBuilder(40);
            foreach(var b in certificateHash)
                builder.Append(b.ToString("x2"));
            return builder.ToString();
        }

        public string FindFIO(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            return certificatePropertyFacade.GetFIOOrDefault(new ICertificate(certificate));
        }

        /// <summary>
        /// Reads the subject's UnstructuredName attribute and returns it only when it matches the
        /// format checked by InnKppInnFlIsCorrect; otherwise it returns null.
        /// </summary>
        public string FindInnKppInnFl(Cryptography.Certificate certificate)
        {
            var innKppInnFl = FindSubjectSubValue(certificate, KnownDnAttributes.UnstructuredName);
            if(!InnKppInnFlIsCorrect(innKppInnFl))
                return null;
            return innKppInnFl;
        }

        public string FindOrgName(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            return certificatePropertyFacade.GetOrgNameOrDefault(new ICertificate(certificate));
        }

        public string FindInn(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            return certificatePropertyFacade.GetInnOrDefault(new ICertificate(certificate));
        }

        public InnKpp FindInnKpp(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            return certificatePropertyFacade.GetInnKppOrDefault(new ICertificate(certificate));
        }

        /// <summary>
        /// Returns the subject's OgrnLegalEntity value without validation, or null when the
        /// attribute is absent.
        /// </summary>
        public string FindOgrnLegalEntity(Cryptography.Certificate certificate)
        {
            return FindSubjectSubValue(certificate, KnownDnAttributes.OgrnLegalEntity);
        }

        [Obsolete("ICertificateQualificationDetector")]
        public bool IsQualifiedCertificate(Cryptography.Certificate certificate)
        {
            if(ReferenceEquals(null, certificate)) throw new ArgumentNullException("certificate");
            var certificateAsn1 = CertificateFactory.CreateCertificate(Serialize(certificate));
            return qualifiedCertificateDetector.IsQualifiedCertificate(certificateAsn1);
        }

        /// <summary>
        /// Null is returned both when the attribute is absent and when it is not exactly ten
        /// digits.
        /// </summary>
        public string FindFssRegNumber(Cryptography.Certificate certificate)
        {
            var fssRegNumber = FindSubjectSubValue(certificate, KnownDnAttributes.FssInsurantRegNumber);
            if(!FssRegNumberIsCorrect(fssRegNumber))
                return null;
            return fssRegNumber;
        }

        public string FindCommonName(Cryptography.Certificate certificate)
        {
            return FindSubjectSubValue(certificate, KnownDnAttributes.CommonName);
        }

        /// <summary>
        /// Returns null for a certificate that is not qualified. Otherwise
        /// QualifiedCertificateFullname splits GivenName into first and middle names. The qualified
        /// check and each FindSubjectSubValue call reparse the certificate, so this path parses it
        /// three times.
        /// </summary>
        public QualifiedCertificateFullname FindQualifiedCertificateFullname(Cryptography.Certificate certificate)
        {
            if(IsQualifiedCertificate(certificate))
                return new QualifiedCertificateFullname(
                    FindSubjectSubValue(certificate, KnownDnAttributes.Surname),
                    FindSubjectSubValue(certificate, KnownDnAttributes.GivenName));
            return null;
        }

        /// <summary>
        /// Null or empty input counts as no match, and a new Regex is built on each call.
        /// </summary>
        internal bool IsMatch(string str, string regexString)
        {
            if(string.IsNullOrEmpty(str))
                return false;
            var regexObj = new Regex(regexString);
            return regexObj.Match(str).Success;
        }

        protected byte[] Serialize(Cryptography.Certificate certificate)
        {
            return certificate.Serialize();
        }

        /// <summary>
        /// Shared by the lookups that read the subject directly; each call serializes the
        /// certificate and reparses it through CertificateFactory.
        /// </summary>
        private string FindSubjectSubValue(Cryptography.Certificate certificate, Oid oid)
        {
            var certificateAsn1 = CertificateFactory.CreateCertificate(Serialize(certificate));
            return subjectSubValueExtractor.FindSubjectSubValue(certificateAsn1, oid);
        }

        private bool InnKppInnFlIsCorrect([CanBeNull] string innKppInnFl)
        {
            // Accepts a 10- or 12-digit number, then a nine-character middle part made of four
            // digits, two digits or capital letters and three digits, then a 12-digit tail, all
            // separated by dashes. For example, "1234567890-1234AB567-123456789012" matches.
            return IsMatch(innKppInnFl, @"^(\d{10}|\d{12})-\d{4}[0-9A-Z]{2}\d{3}-\d{12}$");
        }

        private bool FssRegNumberIsCorrect([CanBeNull] string fssRegNumber)
        {
            return IsMatch(fssRegNumber, fssRegNumberRegex);
        }

        private readonly ICertificatePropertyFacade certificatePropertyFacade;
        private readonly IQualifiedCertificateDetector qualifiedCertificateDetector;
        private readonly ICertificateSubjectSubValueExtractor subjectSubValueExtractor;
        private const string fssRegNumberRegex = @"^\d{10}$";
    }
}
