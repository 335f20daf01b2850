/*
 * Implements the shared receive path for incoming statistics protocol packages. Receive loads the
 * existing circulation by the package's id and stores the protocol document through the document
 * receiver, using the subclass's document type and factory. It then queues print tasks for XML
 * content and tries to send a delivery notification. Subclasses fill in the hooks: document type,
 * transaction names, document construction, notification job and detection of an earlier
 * notification. The four injected services are fixed at construction and shared by every call.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.ProtocolReceivers.Base
{
    [System.Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public abstract class StatReportProtocolPackageReceiverBase : IExternApiPackageReceiver<IStatReportDC>
    {
        protected readonly IStatReportDCManager dcManager;
        protected readonly IStatReportDocumentReceiver documentReceiver;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;

        protected StatReportProtocolPackageReceiverBase(IStatReportDCManager dcManager, IStatReportDocumentReceiver documentReceiver, IJobManager jobManager, IJobQueueEditor jobQueueEditor)
        {
            this.dcManager = dcManager;
            this.documentReceiver = documentReceiver;
            this.jobManager = jobManager;
            this.jobQueueEditor = jobQueueEditor;
        }

        public abstract string[] TransactionNames { get; }

        /// <summary>
        /// Returns the circulation even when no document was received; in that case
        /// SendNotification does nothing. The package time, not the current time, becomes the
        /// protocol document's creation time. The package id is passed on as the notification job's
        /// transaction id.
        /// </summary>
        public IStatReportDC Receive(KE.API.TransportObjects.TransportPackage.ExternPackage package, PackageInfo packageInfo, IAccount account)
        {
            var dc = dcManager.Get(package.DcId);
            var employeeCertificate = account.Certificate;
            var document = documentReceiver.ReceiveDocument(dc, package, DocumentType,
                (content, type) => CreateDocument(dc, content, type, packageInfo.PackageDateTime), employeeCertificate, true);
            // Only XML documents get print tasks. The base hook is empty, so a receiver that does
            // not override it prints nothing.
            if (document != null && document.ContentType == ContentType.Xml)
                CreateTechnologicalDocumentPrintingBackgroundTasksFor(document);
            SendNotification(package, packageInfo.PackageId, document, employeeCertificate, CreateSendDeliveryNotificationJob);
            return dc;
        }

        public bool IsActual(PackageInfo packageInfo)
        {
            return true;
        }

        protected abstract Document CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, System.DateTime createDateTime);

        protected virtual void CreateTechnologicalDocumentPrintingBackgroundTasksFor([NotNull]IDocument document)
        {
        }

        protected abstract ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(IDocument document, System.Guid transactionId, IJobManager manager);

        /// <summary>
        /// The cast assumes the document belongs to a statistics report circulation and throws
        /// InvalidCastException otherwise. A job is queued only when no earlier notification exists
        /// and the package also holds a receipt document. The receipt is stamped with the current
        /// UTC time and linked to the protocol document.
        /// </summary>
        protected void SendNotification(KE.API.TransportObjects.TransportPackage.ExternPackage package, System.Guid transactionId, IDocument document, TelnoVik.GARLENOR.Cryptography.Certificate x509Certificate, System.Func<IDocument, System.Guid, IJobManager, ISendDeliveryNotificationJob<IStatReportDC>> createJob)
        {
            if (document == null)
                return;
            var dc = (IStatReportDC)document.DC;
            if (HasProtocolDeliveryNotification(dc, document.Id))
                return;
            var proxy = documentReceiver.ReceiveDocumentIfExists(dc, package, "urn:document:statreport-receipt", (content, type) => new StatReportDeliveryNotificationDocument(dc, content, document, System.DateTime.UtcNow), x509Certificate, false);
            if (proxy != null)
            {
                var job = createJob(document, transactionId, jobManager);
                jobQueueEditor.AddJob(job);
            }
        }

        protected abstract bool HasProtocolDeliveryNotification(IStatReportDC dc, System.Guid protocolDocumentId);
        protected abstract string DocumentType { get; }
    }
}
