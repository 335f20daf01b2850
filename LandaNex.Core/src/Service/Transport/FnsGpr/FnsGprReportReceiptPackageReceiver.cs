/*
 * Handles the inspection's receipt for a report already on the circulation. Receive opens the
 * "receiptContainer" document with the account certificate to get the inspection signature. It
 * verifies that signature against the circulation's report and then sets the status to Delivered.
 * Every such package is treated as actual.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

using TelnoVik.GARLENOR.Channel.Format4;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprReportReceiptPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprReportReceiptPackageReceiver(
            [NotNull] IFnsGprPackageParser packageParser,
            [NotNull] IFnsGprReceiverDCHelper dcHelper)
        {
            if (packageParser == null)
                throw new ArgumentNullException("packageParser");
            if (dcHelper == null)
                throw new ArgumentNullException("dcHelper");

            this.packageParser = packageParser;
            this.dcHelper = dcHelper;
        }

        public Actuality GetActuality(PackageInfo packageInfo)
        {
            return Actuality.IsActual;
        }

        public IDC Receive(
            Package package,
            PackageInfo packageInfo,
            IAccount account)
        {
            MNSReportDC mnsReportDC = dcHelper.GetDC(package);

            var packageDocument = package.GetPackageDocument("receiptContainer");

            // Here GetInspectionSignature takes the package document and certificate directly,
            // whereas the notification and protocol receivers first decrypt a container and pass
            // the zip.
            byte[] signContent = packageParser.GetInspectionSignature(packageDocument, account.Certificate).Content;
            packageParser.VerifySignature(mnsReportDC.GetReport(), signContent, SignatureTypes.Inspection);

            // If VerifySignature throws, this line is not reached and Delivered is not set.
            dcHelper.ChangeStatus(mnsReportDC, DCStatus.Delivered);
            return mnsReportDC;
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
    }
}
