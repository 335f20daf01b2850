/*
 * Handles a receipt package for a confirmation already on the circulation. It looks up the
 * circulation, imports the package signatures onto its existing confirmation and sets the status
 * to Sent. No document is added, and GetActuality treats every such package as actual.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

using DCStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprConfirmationReceiptPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprConfirmationReceiptPackageReceiver(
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
            // This receiver attaches no confirmation itself, so the signatures land on whichever
            // confirmation the circulation already holds.
            packageParser.ImportSignatures(package, mnsReportDC.GetConfirmation());
            dcHelper.ChangeStatus(mnsReportDC, DCStatus.Sent);
            return mnsReportDC;
        }

        private readonly IFnsGprPackageParser packageParser;
        private readonly IFnsGprReceiverDCHelper dcHelper;
    }
}
