/*
 * Handles an encrypted protocol container from the inspection. Receive decrypts
 * "protocolContainer" with the account certificate and pulls the protocol entry and the inspection
 * signature entry from the zip. It attaches the protocol under a fresh Guid, verifies the
 * signature against it, then sets the status that ProtocolHelper derives from the circulation.
 * GetActuality returns NotActual while a "protocolReceipt" request-package job is queued for the
 * circulation, and IsActual otherwise.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcClientComponents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprProtocolPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprProtocolPackageReceiver(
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
            var containsRequestPackageJob = RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, packageInfo.DCId, "protocolReceipt");
            if (containsRequestPackageJob)
                return Actuality.NotActual;

            return Actuality.IsActual;
        }

        public IDC Receive(
            Package package,
            PackageInfo packageInfo,
            IAccount account)
        {
            var container = package.GetPackageDocument("protocolContainer");
            ZipContainer decryptedZip = packageParser.DecryptContainer(container, account.Certificate);
            ZipContainerEntry protocolEntry = packageParser.GetProtocolContainerEntry(decryptedZip);
            byte[] protocolContent = protocolEntry.Content;
            byte[] protocolSignContent = packageParser.GetInspectionSignature(decryptedZip).Content;

            // The protocol comes from inside the zip, not from a package document, so it gets a
            // new Guid as its id.
            Guid protocolDcId = Guid.NewGuid();
            MNSReportDC mnsReportDC = dcHelper.GetDC(package);
            Protocol protocol = dcHelper.AddProtocol(mnsReportDC, DocumentProxyFactory.Create(protocolDcId, protocolContent), packageInfo.PackageDateTime);
            // Verification targets the Protocol returned by AddProtocol, so it can only run after
            // the protocol is attached.
            packageParser.VerifySignature(protocol, protocolSignContent, SignatureTypes.Inspection);

            // ProtocolHelper is built after AddProtocol, so the status is derived from the
            // circulation including this protocol.
            var status = new ProtocolHelper(mnsReportDC).GetStatusForProtocol();
            dcHelper.ChangeStatus(mnsReportDC, status);
            return mnsReportDC;
        }

        private readonly IFnsGprPackageParser packageParser;
        private readonly IFnsGprReceiverDCHelper dcHelper;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
