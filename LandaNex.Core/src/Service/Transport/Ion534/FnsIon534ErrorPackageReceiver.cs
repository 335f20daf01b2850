/*
 * Receives an error transaction for an existing ION 534 circulation. It requires that the
 * circulation exists. If the package carries the error document, that document is stored as an
 * ErrorMessageDocument with its content type and the package time. The circulation is returned
 * whether or not the document was present.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    [Obsolete("Старый ресивер. Новые живут тут: TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion")]
    public class FnsIon534ErrorPackageReceiver : FnsIon534PackageReceiver
    {
        public FnsIon534ErrorPackageReceiver([NotNull] IDCManager dcManager, [NotNull] IFnsIonManager fnsIonManager, [NotNull] IFns534DocumentReceiver documentReceiver)
            : base(dcManager, fnsIonManager, documentReceiver)
        {
        }

        public override string[] TransactionNames => new[] {"urn:transaction:error"};

        protected override IFnsIonDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFnsIonDC dc, IAccount account)
        {
            // An error message refers to a circulation that must already exist, so an unknown id
            // throws.
            if (dc == null)
                throw FormatDCNotFoundError(packageInfo);

            // The document is received without a duplicate check and without a delivery
            // notification. The returned document is ignored, and the final argument is false.
            documentReceiver
                .ReceiveDocumentIfExists(
                    dc, package, "urn:document:error",
                    (documentContent, contentType) => new ErrorMessageDocument(dc, documentContent, contentType, packageInfo.PackageDateTime),
                    account.Certificate, false);

            return dc;
        }
    }
}
