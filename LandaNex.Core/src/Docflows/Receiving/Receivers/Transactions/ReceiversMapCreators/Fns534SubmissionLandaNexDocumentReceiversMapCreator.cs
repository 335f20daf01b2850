/*
 * Builds the lookup table that routes each incoming submission document type to its receiver. The
 * constructor validates and stores fifteen collaborators, and CreateMap turns them into seven new
 * receivers on each call. The message and attachment receivers work directly with content,
 * database, signature and export services. The other five are built around a document receiver for
 * documents with detached signatures, taken from the provider. Several of them also get a
 * delivery-notification job appender and the background task manager for technological document
 * printing.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    /// <summary>
    /// Implements the same map-creator interface as the other flows, so the caller that combines
    /// the maps can treat the submission flow like any other.
    /// </summary>
    public class Fns534SubmissionLandaNexDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        /// <summary>
        /// The parameter list collects everything the seven receivers need between them. Some
        /// services reach only one receiver, such as the formats getter, account selector and
        /// filename manager, which go only to the message receiver. Others, such as the signature
        /// receiver and exporter, reach both message and attachment.
        /// </summary>
        public Fns534SubmissionLandaNexDocumentReceiversMapCreator([NotNull] IDocumentReceiverProvider documentReceiverProvider,
                                                                 [NotNull] IFns534SubmissionDCManager dcManager,
                                                                 [NotNull] IJobManager jobManager,
                                                                 [NotNull] IJobQueueEditor jobQueueEditor,
                                                                 [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager,
                                                                 [NotNull] IDocumentContentReceiver documentContentReceiver,
                                                                 [NotNull] IDocumentDatabaseSaver dbSaver,
                                                                 [NotNull] IFormatsDocumentGetter formatsDocumentGetter,
                                                                 [NotNull] IDocumentContentHashManager documentContentHashManager,
                                                                 [NotNull] IFnsAccountSelector accountSelector,
                                                                 [NotNull] IFnsDocumentFilenameManager filenameManager,
                                                                 [NotNull] ISignatureReceiver signatureReceiver,
                                                                 [NotNull] IDocumentExporter documentExporter,
                                                                 [NotNull] ISubmissionAttachmentTypeDetector submissionAttachmentTypeDetector,
                                                                 [NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider)
        {
            // Each argument is checked in order and the first null one raises
            // ArgumentNullException naming that parameter, so no field can be null once
            // construction succeeds.
            if(documentReceiverProvider == null)
                throw new ArgumentNullException("documentReceiverProvider");
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(jobManager == null)
                throw new ArgumentNullException("jobManager");
            if(jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            if(technologicalDocumentPrintingBackgroundTaskManager == null)
                throw new ArgumentNullException("technologicalDocumentPrintingBackgroundTaskManager");
            if(documentContentReceiver == null)
                throw new ArgumentNullException("documentContentReceiver");
            if(dbSaver == null)
                throw new ArgumentNullException("dbSaver");
            if(formatsDocumentGetter == null)
                throw new ArgumentNullException("formatsDocumentGetter");
            if(documentContentHashManager == null)
                throw new ArgumentNullException("documentContentHashManager");
            if(accountSelector == null)
                throw new ArgumentNullException("accountSelector");
            if(filenameManager == null)
                throw new ArgumentNullException("filenameManager");
            if(signatureReceiver == null)
                throw new ArgumentNullException("signatureReceiver");
            if(documentExporter == null)
                throw new ArgumentNullException("documentExporter");
            if(submissionAttachmentTypeDetector == null)
                throw new ArgumentNullException("submissionAttachmentTypeDetector");
            if(parentDocumentWithoutNotificationProvider == null)
                throw new ArgumentNullException("parentDocumentWithoutNotificationProvider");
            // Only assignment happens here. Nothing is created and no provider is called until
            // CreateMap runs.
            this.documentReceiverProvider = documentReceiverProvider;
            this.dcManager = dcManager;
            this.jobManager = jobManager;
            this.jobQueueEditor = jobQueueEditor;
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager;
            this.documentContentReceiver = documentContentReceiver;
            this.dbSaver = dbSaver;
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.documentContentHashManager = documentContentHashManager;
            this.accountSelector = accountSelector;
            this.filenameManager = filenameManager;
            this.signatureReceiver = signatureReceiver;
            this.documentExporter = documentExporter;
            this.submissionAttachmentTypeDetector = submissionAttachmentTypeDetector;
            this.parentDocumentWithoutNotificationProvider = parentDocumentWithoutNotificationProvider;
        }

        /// <summary>
        /// Returns a new dictionary on every call, with new receiver objects for all seven
        /// submission document types. Message and Attachment receive their services directly and
        /// use no shared document receiver. Message gets the formats getter, hash manager, account
        /// selector, dc manager and filename manager, while Attachment gets the attachment type
        /// detector instead. Warrant gets only the shared receiver. DateConfirmation, Receipt and
        /// the two acceptance results each get the printing background task manager. All except
        /// Receipt also get an appender, and DateConfirmation alone also gets the dc manager.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // Entries are added with Dictionary.Add, so equal values among the
            // DocumentType.Fns534Submission keys would make this throw ArgumentException. Receipt
            // uses the provider of parent documents without a notification instead of an appender.
            // The dc manager goes to both Message and DateConfirmation.
            return new Dictionary<string, IKELiteDocumentReceiver>
                {
                    {
                        DocumentType.Fns534Submission.Message,
                        new Fns534SubmissionMessageDocumentReceiver(documentContentReceiver,
                                                                    dbSaver,
                                                                    formatsDocumentGetter,
                                                                    documentContentHashManager,
                                                                    accountSelector,
                                                                    dcManager,
                                                                    filenameManager,
                                                                    signatureReceiver,
                                                                    documentExporter)
                    },
                    {
                        DocumentType.Fns534Submission.Attachment,
                        new Fns534SubmissionAttachmentDocumentReceiver(documentContentReceiver,
                                                                       dbSaver,
                                                                       submissionAttachmentTypeDetector,
                                                                       signatureReceiver,
                                                                       documentExporter)
                    },
                    {DocumentType.Fns534Submission.Warrant, new Fns534SubmissionWarrantDocumentReceiver(GetDocumentReceiver())},
                    {
                        DocumentType.Fns534Submission.DateConfirmation,
                        new Fns534SubmissionDateConfirmationDocumentReceiver(
                            dcManager,
                            GetDocumentReceiver(),
                            CreateFns534SendDeliveryNotificationJobAppender(),
                            technologicalDocumentPrintingBackgroundTaskManager)
                    },
                    {
                        DocumentType.Fns534Submission.Receipt,
                        new Fns534SubmissionDeliveryNotificationDocumentReceiver(
                            parentDocumentWithoutNotificationProvider,
                            GetDocumentReceiver(),
                            technologicalDocumentPrintingBackgroundTaskManager)
                    },
                    {
                        DocumentType.Fns534Submission.AcceptanceResultPositive,
                        new Fns534SubmissionAcceptanceResultPositiveDocumentReceiver(
                            GetDocumentReceiver(),
                            CreateFns534SendDeliveryNotificationJobAppender(),
                            technologicalDocumentPrintingBackgroundTaskManager)
                    },
                    {
                        DocumentType.Fns534Submission.AcceptanceResultNegative,
                        new Fns534SubmissionAcceptanceResultNegativeDocumentReceiver(
                            GetDocumentReceiver(),
                            CreateFns534SendDeliveryNotificationJobAppender(),
                            technologicalDocumentPrintingBackgroundTaskManager)
                    }
                };
        }

        /// <summary>
        /// Builds a separate appender each time it is called, here three times per CreateMap call:
        /// for DateConfirmation and for the positive and negative acceptance results. It is the
        /// only place that uses the job manager and job queue editor.
        /// </summary>
        private IFns534SendDeliveryNotificationJobAppender CreateFns534SendDeliveryNotificationJobAppender()
        {
            // The appender gets its own document receiver from a separate GetDocumentReceiver
            // call, not the one held by the receiver it is passed to.
            return new Fns534SendDeliveryNotificationJobAppender(GetDocumentReceiver(), jobManager, jobQueueEditor);
        }

        /// <summary>
        /// Calls the provider on each use without caching, so one CreateMap run asks it eight
        /// times: five for the receivers and three for the appenders.
        /// </summary>
        private IDocumentReceiver GetDocumentReceiver()
        {
            // Every shared receiver in this map uses the type for documents whose signatures are
            // stored separately from the content.
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }

        /// <summary>
        /// Constructor-injected services, set once and read only by CreateMap and its two helpers.
        /// </summary>
        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IDocumentContentHashManager documentContentHashManager;
        private readonly IFnsAccountSelector accountSelector;
        private readonly IFnsDocumentFilenameManager filenameManager;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDocumentExporter documentExporter;
        private readonly ISubmissionAttachmentTypeDetector submissionAttachmentTypeDetector;
        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider;
    }
}
