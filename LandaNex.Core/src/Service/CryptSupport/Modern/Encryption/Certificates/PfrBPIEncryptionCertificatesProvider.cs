/*
 * Handles PFR documents that the detector does not treat as EDOK. Decryption uses the chief
 * certificate of the PFR organization attached to the report. Asking this provider for encryption
 * certificates always throws NotSupportedException.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class PfrBPIEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The account is null-checked but not used; the certificate comes from the dc.
            return GetPfrOrganizationChiefCertificate(dc);
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            throw new NotSupportedException();
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }

        private Certificate GetPfrOrganizationChiefCertificate(IDC dc)
        {
            // The dc must be a PFR report. Any other dc gives an ArgumentException carrying its
            // type and id.
            if (!(dc is IPFRReportDC pfrReportDc))
                throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР");

            return pfrReportDc.PfrOrganization.ChiefX509Certificate;
        }
    }
}
