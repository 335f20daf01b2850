/*
 * Handles an encrypted notification container sent by the inspection. Receive decrypts the
 * "notificationContainer" document with the account's certificate and takes the inspection
 * signature entry. It derives the notification file name from that entry's name and reads the
 * notification entry's content. It attaches the content as a notification under a fresh Guid, sets
 * the status to NonFormalProtocol and verifies the inspection signature against the stored
 * notification. GetActuality returns NotActual when a request-package job for "savedNotification"
 * is queued for the same circulation, and IsActual otherwise.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcClientComponents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

using TelnoVik.GARLENOR.Channel.Format4;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public class FnsGprNotificationPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprNotificationPackageReceiver(
            [NotNull] IFnsGprPackageParser packageParser,
            [NotNull] IFnsGprReceiverDCHelper dcHelper,
            [NotNull] IJobQueueEditor jobQueueEditor)
        {
            if (packageParser == null)
                throw new ArgumentNullException("packageParser");
            if (dcHelper == null)
                throw new ArgumentNullException("dcHelper");
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");

            this.packageParser = packageParser;
            this.dcHelper = dcHelper;
            this.jobQueueEditor = jobQueueEditor;
        }

        public Actuality GetActuality(PackageInfo packageInfo)
        {
            var containsRequestPackageJob = RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, packageInfo.DCId, "savedNotification");
            if (containsRequestPackageJob)
                return Actuality.NotActual;

            return Actuality.IsActual;
        }

        public IDC Receive(
            Package package,
            PackageInfo packageInfo,
            IAccount account)
        {
            var container = package.GetPackageDocument("notificationContainer");
            ZipContainer decryptedZip = packageParser.DecryptContainer(container, account.Certificate);

            ZipContainerEntry gniSignEntry = packageParser.GetInspectionSignature(decryptedZip);
            // The notification entry is found through its signature: the signature entry's name,
            // cut at the ".gni.sgn1" marker, names the signed file.
            string gniFileName = GetNotificationFileName(gniSignEntry.Name);
            byte[] notificationContent = packageParser.GetContainerEntry(decryptedZip, gniFileName).Content;

            // The notification comes from inside the decrypted zip rather than from a package
            // document with its own id, so it gets a new Guid.
            Guid notificationDcId = Guid.NewGuid();
            MNSReportDC mnsReportDC = dcHelper.GetDC(package);
            dcHelper.AddNotification(mnsReportDC, DocumentProxyFactory.Create(notificationDcId, notificationContent), packageInfo.PackageDateTime);

            dcHelper.ChangeStatus(mnsReportDC, DCStatus.NonFormalProtocol);

            byte[] notificationSignContent = gniSignEntry.Content;
            // Verification reads mnsReportDC.Notification, so it has to follow AddNotification.
            packageParser.VerifySignature(mnsReportDC.Notification, notificationSignContent, SignatureTypes.Inspection);
            return mnsReportDC;
        }

        /// <summary>
        /// Cuts the name at the first ".gni.sgn1", dropping the marker and anything after it; for
        /// example, "NO_report.xml.gni.sgn1" gives "NO_report.xml". A name without the marker comes
        /// back unchanged, so the entry lookup then uses the signature's own name.
        /// </summary>
        [NotNull]
        private static string GetNotificationFileName([NotNull] string notificationSignFileName)
        {
            var signPartBegin = notificationSignFileName.IndexOf(".gni.sgn1");

            if (signPartBegin == -1)
                return notificationSignFileName;

            return notificationSignFileName.Substring(0, signPartBegin);
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
