/*
 * Gives callers one entry point for reading identity data from a certificate: whether it belongs
 * to a legal entity or an individual businessman, and its INN, INN/KPP pair, FIO and organization
 * name. Every method rejects a null certificate and then delegates to one injected detector or
 * provider, returning that component's result unchanged. Any default-value behaviour and parsing
 * rules therefore live in those components. All five dependencies are required, and the facade
 * keeps no state between calls.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates
{
    public class CertificatePropertyFacade : ICertificatePropertyFacade
    {
        private readonly ICertificateTypeDetector certificateTypeDetector;
        private readonly ICertificateInnProvider certificateInnProvider;
        private readonly ICertificateInnKppProvider certificateInnKppProvider;
        private readonly ICertificateFIOProvider certificateFIOProvider;
        private readonly ICertificateOrganizationNameProvider certificateOrganizationNameProvider;

        /// <summary>
        /// A null dependency throws ArgumentNullException naming that parameter, so a partly wired
        /// facade cannot be constructed.
        /// </summary>
        public CertificatePropertyFacade([NotNull] ICertificateTypeDetector certificateTypeDetector,
            [NotNull] ICertificateInnProvider certificateInnProvider,
            [NotNull] ICertificateInnKppProvider certificateInnKppProvider,
            [NotNull] ICertificateFIOProvider certificateFIOProvider,
            [NotNull] ICertificateOrganizationNameProvider certificateOrganizationNameProvider)
        {
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException(nameof(certificateTypeDetector));
            this.certificateInnProvider = certificateInnProvider ?? throw new ArgumentNullException(nameof(certificateInnProvider));
            this.certificateInnKppProvider = certificateInnKppProvider ?? throw new ArgumentNullException(nameof(certificateInnKppProvider));
            this.certificateFIOProvider = certificateFIOProvider ?? throw new ArgumentNullException(nameof(certificateFIOProvider));
            this.certificateOrganizationNameProvider = certificateOrganizationNameProvider ?? throw new ArgumentNullException(nameof(certificateOrganizationNameProvider));
        }

        /// <summary>
        /// Runs the type detector once and returns true for exactly two of its results, LegalEntity
        /// and IndividualBusinessman; any other CertificateType gives false.
        /// </summary>
        public bool IsLegalEntityOrIndividualBusinessman(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            var certificateType = certificateTypeDetector.Detect(certificate);
            return certificateType == CertificateType.LegalEntity || certificateType == CertificateType.IndividualBusinessman;
        }

        public string GetInnOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            return certificateInnProvider.GetOrDefault(certificate);
        }

        /// <summary>
        /// With CertificateInnKppProvider injected, the result is null when the certificate has no
        /// INN.
        /// </summary>
        public InnKpp GetInnKppOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            return certificateInnKppProvider.GetOrDefault(certificate);
        }

        /// <summary>
        /// With CertificateFIOProvider injected, this falls back to the common name when the
        /// certificate has no surname.
        /// </summary>
        public string GetFIOOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            return certificateFIOProvider.GetOrDefault(certificate);
        }

        public string GetOrgNameOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            return certificateOrganizationNameProvider.GetOrDefault(certificate);
        }
    }
}
