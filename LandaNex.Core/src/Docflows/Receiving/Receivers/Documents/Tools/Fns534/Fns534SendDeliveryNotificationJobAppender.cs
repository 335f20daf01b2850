/*
 * Stores a delivery notification for a received FNS 534 document and queues a job to send it.
 * Nothing happens when the circulation already holds a notification for the document, or when the
 * transaction reply carries no document. Otherwise the first reply document is received as a
 * DeliveryNotificationDocument linked to the given document, and then a job built by the caller's
 * factory is added. The result is false on either skip, or otherwise whatever AddJob returns.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534
{
    public class Fns534SendDeliveryNotificationJobAppender : IFns534SendDeliveryNotificationJobAppender
    {
        public Fns534SendDeliveryNotificationJobAppender(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IJobManager jobManager,
            [NotNull] IJobQueueEditor jobQueueEditor
            )
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.jobManager = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
        }

        public bool AppendJob<TFns534DC>(
            IAccount account,
            TFns534DC dc,
            LandaNexTransaction transaction,
            IDocument document,
            Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TFns534DC>> createJob) where TFns534DC : IFns534DC
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (createJob == null)
                throw new ArgumentNullException(nameof(createJob));

            // Keeps a repeated call for the same document from creating a second notification;
            // such calls return false.
            if (dc.FindDeliveryNotification(document) != null)
                return false;

            // Only the first reply document is used. A missing reply or an empty document list
            // returns false and stores nothing.
            var landanexDocumentWithNotification = transaction.Reply?.Documents.FirstOrDefault();
            if (landanexDocumentWithNotification == null)
                return false;

            // Signatures are not saved for the notification, the received content type is ignored,
            // and the creation time is taken in UTC.
            documentReceiver
                .Receive<DeliveryNotificationDocument>(
                    account, dc, landanexDocumentWithNotification,
                    (content, type) => new DeliveryNotificationDocument(dc, content, document, DateTime.UtcNow), false);

            // The job receives the parent document, the transaction id and the job manager. The
            // notification is already stored at this point, so if AddJob returns false the stored
            // notification stays.
            return jobQueueEditor.AddJob(createJob(document, transaction.Id, jobManager));
        }

        private readonly IDocumentReceiver documentReceiver;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
