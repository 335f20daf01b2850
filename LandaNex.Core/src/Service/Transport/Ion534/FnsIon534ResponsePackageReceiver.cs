/*
 * Handles the ION 534 response transaction for an existing ION docflow. It stores every response
 * document in the package as an FnsIonResponseDocument dated by the package. It then sends a
 * single delivery notification tied to the first document that was received. The receiver is
 * marked obsolete, and its attribute names the namespace where the newer receivers live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    [Obsolete("Старый ресивер. Новые живут тут: TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion")]
    public class FnsIon534ResponsePackageReceiver : FnsIon534PackageReceiver
    {
        public FnsIon534ResponsePackageReceiver([NotNull] IDCManager dcManager,
                                                [NotNull] IFnsIonManager fnsIonManager,
                                                [NotNull] IFns534DocumentReceiver documentReceiver,
                                                IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender)
            : base(dcManager, fnsIonManager, documentReceiver)
        {
            this.deliveryNotificationSender = deliveryNotificationSender;
        }

        public override string[] TransactionNames
        {
            get { return new[] {"urn:transaction:ion534-response"}; }
        }

        protected override IFnsIonDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFnsIonDC dc, IAccount account)
        {
            // With no docflow for the package, processing stops with an error built from the
            // package info, and nothing is stored.
            if(dc == null)
                throw FormatDCNotFoundError(packageInfo);
            // The helper throws when the package has no response documents, so the loop below
            // always has at least one entry.
            var responsePackageDocuments = GetResponsePackageDocuments(package);
            // Holds the document the notification will refer to; it stays null if the receiver
            // returns no document for any entry.
            FnsIonResponseDocument send = null;
            foreach(var packageDocument in responsePackageDocuments)
            {
                var receiveDocument = documentReceiver.ReceiveDocument(dc, package, packageDocument,
                                                                       (documentContent, contentType) => new FnsIonResponseDocument(dc, documentContent, contentType, packageInfo.PackageDateTime), account.Certificate);
                // Only the first non-null received document is kept. With three response documents
                // the notification concerns the first one stored, and the others are stored
                // without a notification of their own.
                if(send == null) send = receiveDocument;
            }
            // At most one notification is sent per package, however many response documents it
            // contains.
            if(send != null)
                deliveryNotificationSender.SendIonNotification(package, packageInfo.PackageId, send, account.Certificate, (document, transactionId, manager) => new SendResponseDeliveryNotificationJob(document, transactionId, manager));
            return dc;
        }

        private static IList<ExternPackageDocument> GetResponsePackageDocuments(ExternPackage package)
        {
            // The documents are materialized into a list, which allows the emptiness check here
            // and the iteration by the caller.
            var documents = package.GetDocuments("urn:document:ion534-response").ToList();
            // An empty match throws ExternPackageDocumentNotFoundException naming the package and
            // the expected document type.
            if(documents.Count == 0) throw new ExternPackageDocumentNotFoundException(package, "urn:document:ion534-response");
            return documents;
        }

        private readonly IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender;
    }
}
