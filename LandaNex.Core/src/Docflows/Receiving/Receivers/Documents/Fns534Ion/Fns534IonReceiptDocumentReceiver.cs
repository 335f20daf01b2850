/*
 * Receives an ION receipt and stores it as a DeliveryNotificationDocument tied to an earlier
 * document of the same DC. IFns534ParentDocumentWithoutNotificationProvider picks that parent from
 * the DC and the transaction type. Only when a parent is found is the receipt passed to
 * IDocumentReceiver, whose factory captures the parent and the transaction's CreationDate. Unlike
 * the acceptance result and date confirmation receivers, this one queues no delivery notification
 * job.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    public class Fns534IonReceiptDocumentReceiver : IKELiteDocumentReceiver
    {
        public Fns534IonReceiptDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.parentDocumentProvider = parentDocumentProvider ?? throw new ArgumentNullException(nameof(parentDocumentProvider));
        }

        public IDocument Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            var ionDc = dc as IFnsIonDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534 ИОН", nameof(dc));
            // The parent is looked up from the DC and transaction.Type before anything is stored.
            var parentDocument = parentDocumentProvider.Find(ionDc, transaction.Type);
            // When no parent is found, the receipt is not stored at all and Receive returns null,
            // so callers must accept a null document from this receiver.
            if(parentDocument == null)
                return null;

            // The parent found above is captured by the factory and passed to the
            // DeliveryNotificationDocument constructor along with the content and the
            // CreationDate.
            return documentReceiver.Receive(account, ionDc, landaNexDocument,
                                            (content, type) =>
                                                new DeliveryNotificationDocument(ionDc, content, parentDocument, transaction.CreationDate));
        }

        public string DocumentType => Models.Types.DocumentType.Fns534Ion.Receipt;

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider;
    }
}
