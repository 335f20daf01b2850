/*
 * Shared receiving path for ION acceptance results. Receive checks its arguments and requires the
 * DC to be an IFnsIonDC. It then hands storage to IDocumentReceiver, using the factory that a
 * subclass returns from GetDocumentCreationFunc. Finally it asks the job appender to queue a
 * SendIonAcceptanceResultDeliveryNotificationJob for the stored document. Subclasses differ only
 * in DocumentType and that factory, and the two dependencies are set once in the constructor and
 * never reassigned.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    public abstract class Fns534IonAcceptanceResultReceiverBase : IKELiteDocumentReceiver
    {
        protected Fns534IonAcceptanceResultReceiverBase(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
        }

        public abstract string DocumentType { get; }

        /// <summary>
        /// Returns the document produced by documentReceiver. Any null argument throws
        /// ArgumentNullException before anything is stored or queued.
        /// </summary>
        public IDocument Receive(
            [NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            // A DC of any other kind fails here with an ArgumentException carrying its DCType and
            // Id, before anything is stored.
            var ionDc = dc as IFnsIonDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534 ИОН", nameof(dc));
            var document = documentReceiver.Receive(account, ionDc, landaNexDocument, GetDocumentCreationFunc(ionDc, transaction));

            // Runs only after documentReceiver.Receive has returned, because the received document
            // is handed to the appender. The lambda builds the job from the document, transaction
            // id and manager that the appender supplies.
            sendDeliveryNotificationJobAppender.AppendJob(
                account, ionDc, transaction, document, (doc, transactionId, manager) => new SendIonAcceptanceResultDeliveryNotificationJob(doc, transactionId, manager));
            return document;
        }

        /// <summary>
        /// Called once per Receive with the already cast DC and the current transaction, so the
        /// returned factory can capture both.
        /// </summary>
        protected abstract Func<IDocumentContent, ContentType, IDocument> GetDocumentCreationFunc(IFnsIonDC fnsIonDc, LandaNexTransaction landaNexTransaction);

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
    }
}
