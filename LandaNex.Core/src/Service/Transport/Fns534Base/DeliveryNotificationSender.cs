/*
 * Stores a receipt document from an incoming extern package as a delivery notification for a given
 * document of an FNS 534 circulation, then queues a job, built by a caller-supplied factory, to
 * send that notification. The two public entry points differ only in the receipt document type
 * they pass to the shared internal method. The check for an existing notification runs before the
 * receiver is called, so a document that already has one gets neither a stored receipt nor a
 * queued job.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    /// <summary>
    /// Stores an incoming receipt and queues a job to send the matching delivery notification, at
    /// most once per document.
    /// </summary>
    public class DeliveryNotificationSender<TDC> : IDeliveryNotificationSender<TDC> where TDC : IFns534DC
    {
        /// <summary>
        /// Dependencies are stored without null checks, so a null argument surfaces only when
        /// SendNotification first uses it.
        /// </summary>
        public DeliveryNotificationSender(IExternApiDocumentReceiver<IFns534DC> documentReceiver, IJobManager jobManager, IJobQueueEditor jobQueueEditor)
        {
            this.documentReceiver = documentReceiver;
            this.jobManager = jobManager;
            this.jobQueueEditor = jobQueueEditor;
        }

        /// <summary>
        /// The createJob factory is handed the parent document, the transaction id and this
        /// sender's job manager, and its result goes straight onto the job queue.
        /// </summary>
        internal void SendNotification(ExternPackage package, Guid transactionId, IDocument document, string deliveryNotificationDocumentType, Certificate x509Certificate,
                                              Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TDC>> createJob)
        {
            // The cast throws if the document's circulation is not a TDC.
            var dc = (TDC)document.DC;
            // Returns early if this document already has a notification, so duplicate packages
            // queue no second job.
            if (dc.FindDeliveryNotification(document) != null)
                return;

            // The factory links the new notification to the parent document and stamps it with the
            // current UTC time, not a time taken from the package.
            var propDoc = documentReceiver.ReceiveDocumentIfExists<DeliveryNotificationDocument>(dc, package,
                                                                                              deliveryNotificationDocumentType,
                                                                                              (documentContent, contentType) =>
                                                                                              new DeliveryNotificationDocument(dc, documentContent, document, DateTime.UtcNow),
                                                                                              x509Certificate, false);
            // The job is queued only when the package actually carried the receipt document.
            if (propDoc != null)
                jobQueueEditor.AddJob(createJob(document, transactionId, jobManager));
        }

        public void SendFnsNotification(ExternPackage package, Guid transactionId, IDocument document, Certificate x509Certificate, Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TDC>> createJob)
        {
            // FNS receipts are looked up under the report534-receipt type.
            SendNotification(package, transactionId, document, "urn:document:report534-receipt", x509Certificate, createJob);
        }

        public void SendIonNotification(ExternPackage package, Guid transactionId, IDocument document, Certificate x509Certificate, Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TDC>> createJob)
        {
            // ION receipts differ from FNS ones only in this document type.
            SendNotification(package, transactionId, document, "urn:document:ion534-receipt", x509Certificate, createJob);
        }

        /// <summary>
        /// Typed to the IFns534DC base rather than TDC, so the TDC circulation reaches it through
        /// that base interface.
        /// </summary>
        private readonly IExternApiDocumentReceiver<IFns534DC> documentReceiver;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
