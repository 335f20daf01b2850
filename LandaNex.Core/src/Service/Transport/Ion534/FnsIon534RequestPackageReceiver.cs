/*
 * Receives an incoming ION 534 request and creates a circulation for it. If a circulation for the
 * package already exists, it is returned unchanged and nothing more is received. Otherwise
 * ReceiveRequest creates the circulation from the request document and imports its signatures. The
 * date confirmation and the optional warrant are then attached to that new circulation.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    [Obsolete("Теперь получение живет в TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion")]
    public class FnsIon534RequestPackageReceiver : FnsIon534PackageReceiver
    {
        public FnsIon534RequestPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFnsIonManager fnsIonManager, [NotNull] IFns534DocumentReceiver documentReceiver, IDateConfirmationReceiver<IFnsIonDC> dateConfirmationReceiver)
            : base(dcManager, fnsIonManager, documentReceiver)
        {
            // Not null-checked. It is used only on the path that creates a new circulation.
            this.dateConfirmationReceiver = dateConfirmationReceiver;
        }

        public override string[] TransactionNames => new[] {"urn:transaction:ion534-request"};

        protected override IFnsIonDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFnsIonDC dc, IAccount account)
        {
            // A repeated request package for a circulation that already exists is ignored. This
            // means the date confirmation and the warrant are received only once.
            if (dc != null)
                return dc;
            dc = ReceiveRequest(packageInfo, package, account);
            var accountCertificate = account.Certificate;
            // This step runs after ReceiveRequest because it needs the newly created circulation.
            dateConfirmationReceiver.ReceiveDateConfirmation(package, packageInfo.PackageId, packageInfo.PackageDateTime, dc, accountCertificate);
            // The warrant is optional, and the circulation is returned whether or not it is
            // present.
            documentReceiver.ReceiveDocumentIfExists(dc,
                                                     package,
                                                     "urn:document:ion534-warrant",
                                                     (documentContent, contentType) => new WarrantDocument(dc, documentContent, packageInfo.PackageDateTime),
                                                     accountCertificate,
                                                     true);
            return dc;
        }

        private IFnsIonDC ReceiveRequest([NotNull] PackageInfo packageInfo, [NotNull] ExternPackage package, IAccount account)
        {
            // The request arrives as a proxy, and the circulation is built from it.
            var requestProxy = documentReceiver.ReceiveDocumentProxy(package, "urn:document:ion534-request", account.Certificate);
            // The new circulation takes the package's DcId as its id, together with the package
            // time and organization.
            IFnsIonDC dc = FnsIonManager.Create(package.DcId, requestProxy, packageInfo.PackageDateTime, packageInfo.OrganizationId, account);
            // Signatures are imported onto the request that the created circulation holds, so this
            // step must follow Create.
            var request = dc.GetRequest();
            documentReceiver.ImportSignatures(package, request);
            return dc;
        }

        private readonly IDateConfirmationReceiver<IFnsIonDC> dateConfirmationReceiver;
    }
}
