/*
 * Supplies certificates for encrypting and decrypting PFR report documents. Encryption targets the
 * EDOK inspection certificates for the report's account. When the account's Edok opportunity
 * enables encryption on the user certificate, it also targets the chief certificate of the
 * report's PFR organization. Decryption uses that chief certificate alone. Reports that are not
 * IPFRReportDC are rejected wherever the chief certificate is needed.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class PfrEdokEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        private readonly ICertificatesInquirer certificatesInquirer;
        private readonly IOpportunitiesProvider opportunitiesProvider;

        public PfrEdokEncryptionCertificatesProvider([NotNull] ICertificatesInquirer certificatesInquirer, [NotNull] IOpportunitiesProvider opportunitiesProvider)
        {
            this.certificatesInquirer = certificatesInquirer ?? throw new ArgumentNullException(nameof(certificatesInquirer));
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
        }

        public Certificate[] GetEncryptionCryptographyCertificates(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var edokInspectorCertificates = certificatesInquirer.GetInspectionCryptographyCertificates(dc.GetAccount(), "EDOK");
            // When the opportunity is off, an empty array is concatenated, so only inspector
            // certificates are returned and the report type is never checked.
            var pfrOrganizationChiefCertificate = opportunitiesProvider.Get(dc.GetAccount()).Edok.EncryptionOnUserCertificateIsOn ? new[] {GetPfrOrganizationChiefCertificate(dc)} : new Certificate[0];
            return edokInspectorCertificates.Concat(pfrOrganizationChiefCertificate).ToArray();
        }

        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            // The account argument is only null-checked; the certificate comes from the report
            // itself.
            return GetPfrOrganizationChiefCertificate(dc);
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            // Wraps each cryptography certificate in the data-layer Certificate type, keeping the
            // order: inspectors first, then the chief.
            return GetEncryptionCryptographyCertificates(dc)
                .Select(cryptographyCertificate => new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(cryptographyCertificate))
                .Cast<ICertificate>()
                .ToArray();
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            // Decryption in ICertificate form is not offered; only the cryptography form above is
            // available.
            throw new NotSupportedException();
        }

        private Certificate GetPfrOrganizationChiefCertificate(IDC dc)
        {
            var pfrDc = dc as IPFRReportDC;
            // Checked before use, so a non-PFR report gives an ArgumentException naming its type
            // and id instead of a null dereference.
            if(!(dc is IPFRReportDC))
            {
                throw new ArgumentException(string.Format("ДО '{0}' с идентификатором '{1}' не является ПФР", dc.DCType, dc.Id));
            }
            return pfrDc.PfrOrganization.ChiefX509Certificate;
        }
    }
}
