/*
 * Collects the certificates of the inspection that a document circulation is addressed to. It
 * resolves the inspection through the inspection getter, then asks the certificates inquirer for
 * that inspection's certificates within the dc's account.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class InspectionsCertificatesGetter : IInspectionsCertificatesGetter
    {
        public InspectionsCertificatesGetter(
            [NotNull] IDCInspectionGetter inspectionGetter,
            [NotNull] ICertificatesInquirer certificatesInquirer)
        {
            this.inspectionGetter = inspectionGetter ?? throw new ArgumentNullException(nameof(inspectionGetter));
            this.certificatesInquirer = certificatesInquirer ?? throw new ArgumentNullException(nameof(certificatesInquirer));
        }

        public ICertificate[] GetFor(IDC dc)
        {
            // The inspection is resolved first because its SubjectId chooses which certificates
            // the inquirer returns.
            var inspection = inspectionGetter.GetFor(dc);
            var account = dc.GetAccount();
            // The account scopes the lookup, and SubjectId picks the inspection, so the same
            // inspection can yield different certificates under different accounts.
            return certificatesInquirer.GetInspectionCertificates(account, inspection.SubjectId);
        }

        private readonly IDCInspectionGetter inspectionGetter;
        private readonly ICertificatesInquirer certificatesInquirer;
    }
}
