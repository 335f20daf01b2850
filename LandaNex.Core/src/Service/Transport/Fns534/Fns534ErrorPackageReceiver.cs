/*
 * Handles packages of the error transaction for an existing 534 report docflow. It stores the
 * package's error document against that docflow as an ErrorMessageDocument that carries the
 * package date. If no docflow is found, processing stops with an error.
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
    public class Fns534ErrorPackageReceiver : Fns534PackageReceiver
    {
        public Fns534ErrorPackageReceiver([NotNull] IDCManager dcManager,
                                          [NotNull] IFns534ReportManager fns534ReportManager,
                                          [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, fns534ReportManager, documentReceiver)
        {
        }

        public override string[] TransactionNames
        {
            get { return new[] {"urn:transaction:error"}; }
        }

        protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
        {
            // Without a docflow there is nothing to attach the error document to, so an error
            // built from the package info is thrown.
            if(dc == null) throw FormatDCNotFoundError(packageInfo);
            // The factory lambda captures the docflow and the package date, so each created
            // ErrorMessageDocument is dated by the package and not by the time of processing.
            documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:error", (documentContent, contentType) => new ErrorMessageDocument(dc, documentContent, contentType, packageInfo.PackageDateTime), account.Certificate, false);
            return dc;
        }
    }
}
