/*
 * Handles packages whose transaction is the error notification for an existing 534 report docflow.
 * The base receiver passes in the docflow, and this class stores the package's error-notification
 * document against it. Each stored document is built with the package date and the account
 * certificate.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public class Fns534ErrorNotificationPackageReceiver : Fns534PackageReceiver
    {
        public Fns534ErrorNotificationPackageReceiver([NotNull] IDCManager dcManager,
                                                      [NotNull] IFns534ReportManager fns534ReportManager,
                                                      [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, fns534ReportManager, documentReceiver)
        {
        }

        public override string[] TransactionNames
        {
            // Each read returns a new one-element array, so callers can't change the transaction
            // name this receiver is matched by.
            get { return new[] {"urn:transaction:error-notification"}; }
        }

        protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
        {
            // An error notification has no meaning without its docflow, so a missing docflow ends
            // processing with an error built from the package info.
            if(dc == null) throw FormatDCNotFoundError(packageInfo);
            // The factory builds an ErrorNotificationDocument that carries the package date rather
            // than the time of receipt.
            documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:error-notification",
                                                     (documentContent, contentType) => new ErrorNotificationDocument(dc, documentContent, contentType, packageInfo.PackageDateTime), account.Certificate, false);
            // The same docflow is returned to the base receiver; this handler creates none.
            return dc;
        }
    }
}
