/*
 * Handles a package carrying the protocol as its own "protocol" document. Receive decrypts and
 * decompresses that document with the account certificate and attaches it under the package
 * document's id. It imports the package signatures onto the new protocol and sets the status that
 * ProtocolHelper derives from the updated circulation. Every such package is treated as actual.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;

using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprProtocolReceiptPackageReceiver : IFnsGprPackagesReceiver
    {
        public FnsGprProtocolReceiptPackageReceiver(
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

            var packageDocument = package.GetPackageDocument("protocol");
            var dataWithSize = packageParser.DecryptAndDecompressContent(package, packageDocument, account.Certificate);

            // The package document's id becomes the protocol's id, whereas the container-based
            // protocol receiver generates a new Guid.
            Guid protocolDcId = packageDocument.Id;
            var protocol = dcHelper.AddProtocol(mnsReportDC, DocumentProxyFactory.Create(protocolDcId, dataWithSize), packageInfo.PackageDateTime);
            packageParser.ImportSignatures(package, protocol);
            // The status is derived only after the protocol and its signatures are in place.
            var status = new ProtocolHelper(mnsReportDC).GetStatusForProtocol();
            dcHelper.ChangeStatus(mnsReportDC, status);
            return mnsReportDC;
        }

        [NotNull] private readonly IFnsGprPackageParser packageParser;
        [NotNull] private readonly IFnsGprReceiverDCHelper dcHelper;
    }
}
