/*
 * Supplies certificates for SFR documents. Encryption recipients are the inspection certificates
 * that the inquirer returns for the dc's account under "EDOK", plus the organization's SFR
 * certificate when the account's Edok opportunity has EncryptionOnUserCertificateIsOn set.
 * Decryption uses that same organization SFR certificate. Every use of the organization
 * certificate goes through GetSfrOrganizationSignCertificate, which throws if the dc is not an SFR
 * report, has no organization, or its organization has no SFR certificate. The ICertificate
 * methods wrap these cryptography certificates into Data-layer certificates.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class SfrEdokEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public SfrEdokEncryptionCertificatesProvider(
            [NotNull] ICertificatesInquirer certificatesInquirer,
            [NotNull] IOpportunitiesProvider opportunitiesProvider)
        {
            this.certificatesInquirer = certificatesInquirer ?? throw new ArgumentNullException(nameof(certificatesInquirer));
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
        }

        public Certificate[] GetEncryptionCryptographyCertificates(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var inspectionCertificates = certificatesInquirer.GetInspectionCryptographyCertificates(dc.GetAccount(), "EDOK");
            // With the flag off, only inspection certificates are returned. With it on, for
            // example, two inspection certificates plus the organization's give three recipients.
            // In that case a dc that fails the organization checks throws here, even though it
            // would pass with the flag off.
            var encryptionCertificates = opportunitiesProvider.Get(dc.GetAccount()).Edok.EncryptionOnUserCertificateIsOn
                                             ? new[] { GetSfrOrganizationSignCertificate(dc) }
                                             : new Certificate[0];
            // Order is kept: inspection certificates first, then the organization certificate, if
            // any.
            return inspectionCertificates.Concat(encryptionCertificates).ToArray();
        }

        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The account is only null-checked; the certificate comes from the dc's organization.
            return GetSfrOrganizationSignCertificate(dc);
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            // Each cryptography certificate is wrapped one-to-one, so count and order match
            // GetEncryptionCryptographyCertificates.
            return GetEncryptionCryptographyCertificates(dc).Select(cryptographyCertificate => new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(cryptographyCertificate)).Cast<ICertificate>().ToArray();
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }

        private Certificate GetSfrOrganizationSignCertificate(IDC dc)
        {
            // Uses a safe cast so that a non-SFR dc becomes an ArgumentException with its type and
            // id, rather than an InvalidCastException.
            var reportDc = dc as ISfrReportDC;
            if (reportDc == null)
                throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является СФР");

            var organization = GetOrganizationFor(reportDc);
            var sfrCertificate = GetCertificateFor(organization);

            // Converts the organization's Data-layer certificate back to the cryptography type
            // that this class's methods return.
            return sfrCertificate.GetX509Certificate();
        }

        private IOrganization GetOrganizationFor(ISfrReportDC dc)
        {
            // A missing organization raises ApplicationException, not an argument error, since the
            // dc itself has the right type.
            if (dc.Organization == null)
                throw new ApplicationException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не привязано к организации");

            return dc.Organization;
        }

        private ICertificate GetCertificateFor(IOrganization organization)
        {
            // The error names the organization's title so that the failing organization can be
            // found.
            if (organization.SfrCertificate == null)
                throw new ApplicationException("Не смогли найти СФР сертификат для организации '" + organization.Title + "'");

            return organization.SfrCertificate;
        }

        private readonly ICertificatesInquirer certificatesInquirer;
        private readonly IOpportunitiesProvider opportunitiesProvider;
    }
}
