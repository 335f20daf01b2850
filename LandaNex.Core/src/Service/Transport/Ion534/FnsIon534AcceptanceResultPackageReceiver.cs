/*
 * Shared logic for receiving an ION 534 acceptance result, with one subclass for each outcome
 * document type. ReceiveTransaction requires an existing circulation and a package that contains
 * the configured document. It stores the document at most once for each circulation. A delivery
 * notification is sent only when a document was actually received on this call.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    [Obsolete("Старый ресивер. Новые живут тут: TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion")]
    public abstract class FnsIon534AcceptanceResultPackageReceiver<TDocument> : FnsIon534PackageReceiver
        where TDocument : Document
    {
        protected FnsIon534AcceptanceResultPackageReceiver(
            [NotNull] IDCManager dcManager,
            [NotNull] IFnsIonManager fnsIonManager,
            [NotNull] IFns534DocumentReceiver documentReceiver,
            IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender,
            string documentType,
            Func<IFnsIonDC, IDocumentContent, DateTime, TDocument> createDocument)
            : base(dcManager, fnsIonManager, documentReceiver)
        {
            // None of these three values is null-checked. They fix the document URN and the
            // concrete document type for this receiver.
            this.deliveryNotificationSender = deliveryNotificationSender;
            this.documentType = documentType;
            this.createDocument = createDocument;
        }

        protected override IFnsIonDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFnsIonDC dc, IAccount account)
        {
            // An acceptance result cannot start a circulation, so an unknown circulation id is an
            // error.
            if (dc == null)
                throw FormatDCNotFoundError(packageInfo);

            // A package without the expected document is rejected with ArgumentException before
            // anything is stored.
            if (package.FindPackageDocument(documentType) == null)
                throw new ArgumentException("В пакете acceptanceResult должен присутствовать документ " + documentType + ".");

            Document document = null;
            // Duplicate guard. Suppose a second positive-result package arrives and the
            // circulation already holds an AcceptanceResultPositiveDocument. The receive is then
            // skipped, document stays null, no notification is sent, and the circulation is
            // returned unchanged.
            if (dc.FindDocument<TDocument>() == null)
            {
                document =
                    documentReceiver.ReceiveDocumentIfExists(
                        dc, package, documentType,
                        (documentContent, contentType) => createDocument(dc, documentContent, packageInfo.PackageDateTime),
                        account.Certificate, true);
            }

            // ReceiveDocumentIfExists may also return null. In both the null case and the
            // duplicate case, no delivery notification goes out.
            if (document != null)
                deliveryNotificationSender.SendIonNotification(package, packageInfo.PackageId, document, account.Certificate,
                                                               (doc, transactionId, manager) => new SendIonAcceptanceResultDeliveryNotificationJob(doc, transactionId, manager));

            return dc;
        }

        private readonly IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender;
        private readonly string documentType;
        private readonly Func<IFnsIonDC, IDocumentContent, DateTime, TDocument> createDocument;
    }
}
