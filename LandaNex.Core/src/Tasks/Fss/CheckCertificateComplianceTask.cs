/*
 * Compares an FSS report's signing certificate with the report's own data and saves the outcome as
 * a check protocol. The job supplies the report and the account, and the sign-certificate provider
 * chooses the certificate for that pair. The compliance checker builds the protocol, which is
 * serialized and saved under the name "certRSFss". When the certificate's INN differs from the
 * organization's, nothing is compared or saved. The report is returned as the result either way.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
    using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

    public class CheckCertificateComplianceTask : Task
    {
        public CheckCertificateComplianceTask(
            IDCManager dcManager,
            IFssCertComplianceChecker fssCertComplianceChecker,
            ICertificateHelper certificateHelper,
            ExternApi.SignCertificateProviders.ISignCertificateProvider<IFssDC> signCertificateProvider,
            ICheckProtocolSaver<IFssDC> checkProtocolSaver)
        {
            this.dcManager = dcManager;
            this.fssCertComplianceChecker = fssCertComplianceChecker;
            this.certificateHelper = certificateHelper;
            this.signCertificateProvider = signCertificateProvider;
            this.checkProtocolSaver = checkProtocolSaver;
        }

        protected override object DoExecute(IJob job)
        {
            var dc = ((IDCJob)job).GetDC<IFssDC>(this.dcManager);
            var account = job.GetAccount();

            var organization = dc.GetOrganization();
            // The certificate depends on both the account and the report, so different users of
            // one report may get different certificates.
            var x509Certificate = this.signCertificateProvider.GetCertificate(account, dc);

            // The comparison runs only when the certificate's INN equals the organization's INN;
            // otherwise the task returns without saving any protocol.
            if (!this.CheckIsNeeded(x509Certificate, organization))
            {
                return dc;
            }

            var report = dc.GetReport();
            var protocol = this.fssCertComplianceChecker.Check(report, x509Certificate);

            // A new serializer is created on each run; it turns the checker's protocol into the
            // data passed to the protocol saver.
            var serializer = new CheckFssKopfProtocolSerializer();
            var protocolData = serializer.Serialize(protocol);

            // The protocol is saved with 0 errors and only the warning count, since this
            // comparison produces warnings only.
            this.checkProtocolSaver.CreateAndSaveCheckProtocol(
                dc,
                dc.GetReport(),
                "certRSFss",
                protocolData,
                0,
                protocol.Statistics.WarningCount,
                null,
                null,
                ContentType.Unknown);
            // The same report object is returned whether or not a protocol was saved.
            return dc;
        }

        /// <summary>
        /// A null INN from the certificate matches only an organization whose INN is also null.
        /// </summary>
        private bool CheckIsNeeded(Certificate x509Certificate, IOrganization organization)
        {
            // The INN strings are compared with ==, an ordinal value comparison, so a difference
            // in case or surrounding spaces counts as a different INN and skips the check.
            var certInn = this.certificateHelper.FindInn(x509Certificate);
            return certInn == organization.Inn;
        }

        private readonly ExternApi.SignCertificateProviders.ISignCertificateProvider<IFssDC> signCertificateProvider;
        private readonly ICheckProtocolSaver<IFssDC> checkProtocolSaver;
        private readonly ICertificateHelper certificateHelper;
        private readonly IDCManager dcManager;

        private readonly IFssCertComplianceChecker
            fssCertComplianceChecker;
    }
}
