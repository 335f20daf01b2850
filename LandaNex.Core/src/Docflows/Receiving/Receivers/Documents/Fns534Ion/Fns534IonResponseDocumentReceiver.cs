/*
 * Receives a response document in a 534 information-request circulation. After the argument checks
 * and the cast of the circulation, the shared document receiver stores the incoming document
 * through a factory that builds the response document. The delivery-notification appender is then
 * called with the raw incoming document, not the stored one. The receiver keeps no state of its
 * own beyond its two injected services, so one instance can serve any number of calls.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    /// <summary>
    /// Handles responses: stores the document, then lets the appender decide whether a delivery
    /// notification is needed.
    /// </summary>
    public class Fns534IonResponseDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Both services are required, so a null one fails here at construction with
        /// ArgumentNullException rather than on the first received response.
        /// </summary>
        public Fns534IonResponseDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534IonSendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
        }

        /// <summary>
        /// The document is already stored before the appender runs, so if the appender throws, the
        /// stored response stays in place even though the exception reaches the caller.
        /// </summary>
        public IDocument Receive(
            [NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            // Each argument is checked before any work, so a null input throws
            // ArgumentNullException naming that parameter and nothing is stored or queued.
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            // The cast happens before the receiver is called, so a circulation of another kind
            // throws ArgumentException and nothing is stored or queued.
            var ionDc = dc as IFnsIonDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534 ИОН", nameof(dc));
            // Unlike the other receivers, the content type is passed on to the document.
            var responseDocument = documentReceiver.Receive(account, ionDc, landaNexDocument,
                                                            (content, contentType) =>
                                                                new FnsIonResponseDocument(ionDc, content, contentType, transaction.CreationDate));

            // The appender checks the transaction and the incoming document itself, so some
            // responses get no notification; the document is returned either way.
            sendDeliveryNotificationJobAppender.AppendIfNeeded(account, transaction, landaNexDocument, ionDc);
            return responseDocument;
        }

        /// <summary>
        /// Key by which this receiver is chosen for incoming responses.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534Ion.Response;

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534IonSendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
    }
}
