/*
 * Handles a package carrying the notification as its own "notification" document. Receive decrypts
 * and decompresses it with the account certificate. It attaches the notification to the
 * circulation under the package document's id, with the package time. It then imports the package
 * signatures onto the new notification and sets the status to NonFormalProtocol. Every such
 * package is treated as actual.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

using TelnoVik.GARLENOR.Channel.Format4;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public class FnsGprSavedNotificationPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprSavedNotificationPackageReceiver(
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
            var mnsReportDC = dcHelper.GetDC(package);

            var packageDocument = package.GetPackageDocument("notification");
            var dataWithSize = packageParser.DecryptAndDecompressContent(package, packageDocument, account.Certificate);

            var documentProxy = DocumentProxyFactory.Create(packageDocument.Id, dataWithSize);
            DateTime loadFromGnivcDateTime = packageInfo.PackageDateTime;
            dcHelper.AddNotification(mnsReportDC, documentProxy, loadFromGnivcDateTime);
            // Signatures go onto mnsReportDC.Notification, so they have to be imported after
            // AddNotification. The container-based notification receiver verifies a single
            // inspection signature instead of importing signatures.
            packageParser.ImportSignatures(package, mnsReportDC.Notification);
            dcHelper.ChangeStatus(mnsReportDC, DCStatus.NonFormalProtocol);

            return mnsReportDC;
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
    }
}
