/*
 * Maps Fns534 document type keys to their receivers: report, attachment, warrant, date
 * confirmation, acceptance and processing results, and receipt. The constructor null-checks and
 * keeps fourteen collaborators, and CreateMap composes them into eleven receivers. Only the report
 * entry is built from the lower-level content, saving, format, hash, account, filename, signature
 * and export services. The other ten each wrap a document receiver that the provider supplies for
 * documents with detached signatures. Six of those also take a delivery-notification job appender,
 * which is itself built over another provider receiver plus the job manager and queue editor.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class Fns534ReportLandaNexDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        public Fns534ReportLandaNexDocumentReceiversMapCreator([NotNull] IDocumentReceiverProvider documentReceiverProvider,
                                                             [NotNull] IDocumentContentReceiver documentContentReceiver,
                                                             [NotNull] IDocumentDatabaseSaver dbSaver,
                                                             [NotNull] IFormatsDocumentGetter formatsDocumentGetter,
                                                             [NotNull] IDocumentContentHashManager documentContentHashManager,
                                                             [NotNull] IFnsAccountSelector accountSelector,
                                                             [NotNull] IFns534ReportManager fns534ReportManager,
                                                             [NotNull] IFnsDocumentFilenameManager filenameManager,
                                                             [NotNull] ISignatureReceiver signatureReceiver,
                                                             [NotNull] IDocumentExporter documentExporter,
                                                             [NotNull] IJobManager jobManager,
                                                             [NotNull] IJobQueueEditor jobQueueEditor,
                                                             [NotNull] IFns534ParentDocumentWithoutNotificationProvider fns534ParentDocumentWithoutNotificationProvider,
                                                             [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            // Every dependency is rejected when null, so CreateMap and the two helpers can use the
            // fields without checks. An incomplete setup therefore fails at construction.
            this.documentReceiverProvider = documentReceiverProvider ?? throw new ArgumentNullException(nameof(documentReceiverProvider));
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
            this.documentContentHashManager = documentContentHashManager ?? throw new ArgumentNullException(nameof(documentContentHashManager));
            this.accountSelector = accountSelector ?? throw new ArgumentNullException(nameof(accountSelector));
            this.fns534ReportManager = fns534ReportManager ?? throw new ArgumentNullException(nameof(fns534ReportManager));
            this.filenameManager = filenameManager ?? throw new ArgumentNullException(nameof(filenameManager));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            // The job manager and queue editor are read only by the appender factory, never passed
            // straight to a receiver.
            this.jobManager = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            this.fns534ParentDocumentWithoutNotificationProvider = fns534ParentDocumentWithoutNotificationProvider ?? throw new ArgumentNullException(nameof(fns534ParentDocumentWithoutNotificationProvider));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// Returns a new dictionary on every call, with new receiver objects each time. A duplicate
        /// type key would make the initializer's Add throw ArgumentException.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // Constructor argument order differs between receivers: AcceptanceResultPositive and
            // the two ProcessingResult receivers take the appender first, while DateConfirmation,
            // AcceptanceResultNegative and AcceptanceResult2NdflProtocol take the document
            // receiver first. Keep each call matched to its own signature. Six receivers get the
            // printing task manager; AcceptanceResult2NdflProtocol gets an appender but no
            // printing manager. The report manager and exporter are shared by the report and
            // DateConfirmation entries. Only the receipt entry gets the parent-document provider.
            return new Dictionary<string, IKELiteDocumentReceiver>
            {
                { DocumentType.Fns534.Report, new ReportDocumentReceiver(documentContentReceiver, dbSaver, formatsDocumentGetter, documentContentHashManager, accountSelector, fns534ReportManager, filenameManager, signatureReceiver, documentExporter) },
                { DocumentType.Fns534.Attachment, new ReportAttachmentDocumentReceiver(GetDocumentReceiver()) },
                { DocumentType.Fns534.Warrant, new WarrantDocumentReceiver(GetDocumentReceiver()) },
                { DocumentType.Fns534.DateConfirmation, new DateConfirmationDocumentReceiver(GetDocumentReceiver(), fns534ReportManager, documentExporter, CreateFns534SendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager) },
                { DocumentType.Fns534.AcceptanceResultPositive, new AcceptanceResultPositiveDocumentReceiver(CreateFns534SendDeliveryNotificationJobAppender(), GetDocumentReceiver(), techDocPrintingBackgroundTaskManager) },
                { DocumentType.Fns534.AcceptanceResultNegative, new AcceptanceResultNegativeDocumentReceiver(GetDocumentReceiver(), CreateFns534SendDeliveryNotificationJobAppender(), techDocPrintingBackgroundTaskManager) },
                { DocumentType.Fns534.AcceptanceResult2NdflProtocol, new AcceptanceResult2NdflProtocolDocumentReceiver(GetDocumentReceiver(), CreateFns534SendDeliveryNotificationJobAppender()) },
                { DocumentType.Fns534.AcceptanceResult2NdflRegistry, new AcceptanceResult2NdflRegistryDocumentReceiver(GetDocumentReceiver()) },
                { DocumentType.Fns534.ProcessingResultOk, new ProcessingResultPositiveDocumentReceiver(CreateFns534SendDeliveryNotificationJobAppender(), GetDocumentReceiver(), techDocPrintingBackgroundTaskManager) },
                { DocumentType.Fns534.ProcessingResultPrecise, new ProcessingResultNegativeDocumentReceiver(CreateFns534SendDeliveryNotificationJobAppender(), GetDocumentReceiver(), techDocPrintingBackgroundTaskManager) },
                { DocumentType.Fns534.Receipt, new DeliveryNotificationDocumentReceiver(fns534ParentDocumentWithoutNotificationProvider, GetDocumentReceiver(), techDocPrintingBackgroundTaskManager) },
            };
        }

        /// <summary>
        /// Each call creates a separate appender with its own GetDocumentReceiver result, so the
        /// six receivers that take one never share an appender instance. They do share the job
        /// manager and queue editor.
        /// </summary>
        IFns534SendDeliveryNotificationJobAppender CreateFns534SendDeliveryNotificationJobAppender()
        {
            return new Fns534SendDeliveryNotificationJobAppender(GetDocumentReceiver(), jobManager, jobQueueEditor);
        }

        /// <summary>
        /// Called once for each receiver and again inside every appender, so one CreateMap call
        /// makes sixteen provider requests. That is ten for entries and six for appenders.
        /// </summary>
        IDocumentReceiver GetDocumentReceiver()
        {
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }

        /// <summary>
        /// Assigned once in the constructor and never reassigned, so every map built by this
        /// instance uses the same collaborators.
        /// </summary>
        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IDocumentContentHashManager documentContentHashManager;
        private readonly IFnsAccountSelector accountSelector;
        private readonly IFns534ReportManager fns534ReportManager;
        private readonly IFnsDocumentFilenameManager filenameManager;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDocumentExporter documentExporter;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IFns534ParentDocumentWithoutNotificationProvider fns534ParentDocumentWithoutNotificationProvider;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
