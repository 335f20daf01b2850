/*
 * Queues a delivery-notification sending job for a statistics-report parent document, at most once
 * per parent. If the provider already finds a delivery notification for the parent, nothing
 * happens. Otherwise the first document of the transaction's reply is received as a
 * StatReportDeliveryNotificationDocument linked to the parent. The job built by the caller's
 * factory is then added to the queue.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc
{
    public class StatReportDCSendDeliveryNotificationJobAppender : IStatReportDCSendDeliveryNotificationJobAppender
    {
        public StatReportDCSendDeliveryNotificationJobAppender([NotNull] IDocumentReceiver documentReceiver, [NotNull] IJobManager jobManager, [NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IStatReportDCDocumentProvider statReportDcDocumentProvider)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.jobManager = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            this.statReportDcDocumentProvider = statReportDcDocumentProvider ?? throw new ArgumentNullException(nameof(statReportDcDocumentProvider));
        }

        /// <summary>
        /// Returns false whenever nothing is queued, and otherwise returns whatever AddJob reports.
        /// </summary>
        public bool AppendJob(IAccount account, IStatReportDC dc, LandaNexTransaction transaction, IDocument parentDocument, Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<IStatReportDC>> createJob)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(parentDocument == null)
                throw new ArgumentNullException(nameof(parentDocument));
            if(createJob == null)
                throw new ArgumentNullException(nameof(createJob));

            // An existing notification for this parent means nothing is received and no job is
            // queued.
            if(statReportDcDocumentProvider.FindDeliveryNotificationDocument(dc, parentDocument) != null)
                return false;

            // A missing reply or an empty document list yields null, and the method returns false
            // before anything is stored.
            var notificationSource = transaction.Reply?.Documents.FirstOrDefault();
            if(notificationSource == null)
                return false;

            // The notification's date is DateTime.UtcNow, not the transaction's creation date. The
            // received document is not kept, only stored through the receiver with the flag set to
            // false.
            documentReceiver.Receive(account, dc, notificationSource, (content, type) => new StatReportDeliveryNotificationDocument(dc, content, parentDocument, DateTime.UtcNow), false);
            // The factory receives the parent document, the transaction id and the job manager.
            // The notification document is received before the job is queued.
            return jobQueueEditor.AddJob(createJob(parentDocument, transaction.Id, jobManager));
        }

        private readonly IDocumentReceiver documentReceiver;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IStatReportDCDocumentProvider statReportDcDocumentProvider;
    }
}
