/*
 * Receives the incoming report package that starts a statistics report circulation. It reads the
 * report document from the package and creates a new circulation around it with the package's
 * circulation id, organization and time. It then copies the package signatures onto the stored
 * report and finally passes the package to the date confirmation receiver. Unlike the protocol
 * receivers, it creates the circulation rather than loading an existing one.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    [System.Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public class StatReportPackageReceiver : IExternApiPackageReceiver<IStatReportDC>
    {
        private const string DocumentType = "urn:document:statreport-report";
        private readonly IStatReportDocumentReceiver documentReceiver;
        private readonly IStatDateConfirmationReceiver dateConfirmationReceiver;
        private readonly IStatReportDCManager dcManager;

        public StatReportPackageReceiver(
            IStatReportDocumentReceiver documentReceiver,
            IStatDateConfirmationReceiver dateConfirmationReceiver,
            IStatReportDCManager dcManager)
        {
            this.documentReceiver = documentReceiver;
            this.dateConfirmationReceiver = dateConfirmationReceiver;
            this.dcManager = dcManager;
        }

        public IStatReportDC Receive(KE.API.TransportObjects.TransportPackage.ExternPackage package, PackageInfo packageInfo, IAccount account)
        {
            var employeeCertificate = account.Certificate;
            var document = documentReceiver.ReceiveDocumentProxy(package, DocumentType, employeeCertificate);

            // The circulation is created here, so a package for a circulation id that already
            // exists depends on how Create handles that id.
            var dc = dcManager.Create(packageInfo.DCId, packageInfo.GetOrganizationId(), document, packageInfo.PackageDateTime, account);
            // Signatures are imported only after Create, because they attach to the report held by
            // the new circulation.
            documentReceiver.ImportSignatures(package, dc.GetReport());

            dateConfirmationReceiver.Receive(dc, package, packageInfo.PackageDateTime, employeeCertificate);

            return dc;
        }

        public bool IsActual(PackageInfo packageInfo)
        {
            // Every package is accepted as current; no field of packageInfo is examined.
            return true;
        }

        public string[] TransactionNames
        {
            get { return new[] { "urn:transaction:statreport-report" }; }
        }
    }
}
