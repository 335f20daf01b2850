/*
 * Builds the lookup table that routes each incoming ION document type to the receiver object that
 * handles it. The constructor checks and stores the collaborators, and CreateMap later combines
 * them into one new receiver per document type. Only the request receiver gets the content,
 * saving, hashing, parsing and signature services directly. The other receivers are built around a
 * shared document receiver, taken from the provider with the detached-signatures type, and most
 * also get a job appender that queues delivery-notification work through the job manager and queue
 * editor.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    /// <summary>
    /// Implements IKELiteDocumentReceiversMapCreator for the ION flow, so a caller can obtain the
    /// ION receivers through that interface without knowing how they are assembled.
    /// </summary>
    public class Fns534IonDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        /// <summary>
        /// Takes every collaborator that any of the receivers in CreateMap needs, so that CreateMap
        /// itself takes no arguments and needs no other source.
        /// </summary>
        public Fns534IonDocumentReceiversMapCreator([NotNull] IDocumentContentReceiver documentContentReceiver,
                                                    [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
                                                    [NotNull] IDocumentContentHashManager documentContentHashManager,
                                                    [NotNull] IFnsIonRequestParser fnsIonRequestParser,
                                                    [NotNull] IFnsIonManager ionManager,
                                                    [NotNull] ISignatureReceiver signatureReceiver,
                                                    [NotNull] IDocumentExporter documentExporter,
                                                    [NotNull] IJobManager jobManager,
                                                    [NotNull] IJobQueueEditor jobQueueEditor,
                                                    [NotNull] IDocumentReceiverProvider documentReceiverProvider,
                                                    [NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider,
                                                    [NotNull] IFnsIonAccountSelectorProvider ionAccountSelectorProvider)
        {
            // Each argument is checked in turn and the first null one throws ArgumentNullException
            // with its parameter name. A created instance therefore never holds a null field, and
            // CreateMap can pass the fields on without its own checks.
            if(documentContentReceiver == null)
                throw new ArgumentNullException("documentContentReceiver");
            if(documentDatabaseSaver == null)
                throw new ArgumentNullException("documentDatabaseSaver");
            if(documentContentHashManager == null)
                throw new ArgumentNullException("documentContentHashManager");
            if(fnsIonRequestParser == null)
                throw new ArgumentNullException("fnsIonRequestParser");
            if(ionManager == null)
                throw new ArgumentNullException("ionManager");
            if(signatureReceiver == null)
                throw new ArgumentNullException("signatureReceiver");
            if(documentExporter == null)
                throw new ArgumentNullException("documentExporter");
            if(jobManager == null)
                throw new ArgumentNullException("jobManager");
            if(jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            if(documentReceiverProvider == null)
                throw new ArgumentNullException("documentReceiverProvider");
            if(parentDocumentWithoutNotificationProvider == null)
                throw new ArgumentNullException("parentDocumentWithoutNotificationProvider");
            if(ionAccountSelectorProvider == null)
                throw new ArgumentNullException("ionAccountSelectorProvider");
            // The services are only stored here and no receiver is built yet. Receivers and
            // appenders are created later, on each call to CreateMap.
            this.documentContentReceiver = documentContentReceiver;
            this.documentDatabaseSaver = documentDatabaseSaver;
            this.documentContentHashManager = documentContentHashManager;
            this.fnsIonRequestParser = fnsIonRequestParser;
            this.ionManager = ionManager;
            this.signatureReceiver = signatureReceiver;
            this.documentExporter = documentExporter;
            this.jobManager = jobManager;
            this.jobQueueEditor = jobQueueEditor;
            this.documentReceiverProvider = documentReceiverProvider;
            this.parentDocumentWithoutNotificationProvider = parentDocumentWithoutNotificationProvider;
            this.ionAccountSelectorProvider = ionAccountSelectorProvider;
        }

        /// <summary>
        /// Returns a new dictionary with seven entries on every call, with freshly constructed
        /// receivers each time, so callers do not share receiver instances between calls. The
        /// receivers differ in what they are given. Request gets the raw services and the ION
        /// account selector provider. DateConfirmation gets the ION manager, the exporter and an
        /// appender. Warrant gets only the shared document receiver. The two acceptance results
        /// each get an appender. Receipt gets the provider for parent documents without a
        /// notification. Response gets an appender wrapped in an ION-specific appender.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // The collection initializer adds entries with Dictionary.Add, so if two
            // DocumentType.Fns534Ion constants ever had equal values, building the map would throw
            // ArgumentException. Every receiver needing an appender calls the factory separately,
            // so each one gets its own appender object.
            return new Dictionary<string, IKELiteDocumentReceiver>
                {
                    {
                        DocumentType.Fns534Ion.Request,
                        new Fns534IonRequestDocumentReceiver(documentContentReceiver,
                                                             documentDatabaseSaver,
                                                             documentContentHashManager,
                                                             fnsIonRequestParser,
                                                             ionManager,
                                                             signatureReceiver,
                                                             ionAccountSelectorProvider)
                    },
                    {
                        DocumentType.Fns534Ion.DateConfirmation,
                        new Fns534IonDateConfirmationDocumentReceiver(GetDocumentReceiver(),
                                                                      ionManager,
                                                                      documentExporter,
                                                                      CreateFns534SendDeliveryNotificationJobAppender())
                    },
                    {DocumentType.Fns534Ion.Warrant, new Fns534IonWarrantReceiver(GetDocumentReceiver())},
                    {
                        DocumentType.Fns534Ion.AcceptanceResultPositive,
                        new Fns534IonAcceptanceResultPositiveDocumentReceiver(
                            GetDocumentReceiver(),
                            CreateFns534SendDeliveryNotificationJobAppender())
                    },
                    {
                        DocumentType.Fns534Ion.AcceptanceResultNegative,
                        new Fns534IonAcceptanceResultNegativeDocumentReceiver(
                            GetDocumentReceiver(),
                            CreateFns534SendDeliveryNotificationJobAppender())
                    },
                    {
                        DocumentType.Fns534Ion.Receipt,
                        new Fns534IonReceiptDocumentReceiver(
                            GetDocumentReceiver(),
                            parentDocumentWithoutNotificationProvider)
                    },
                    {
                        DocumentType.Fns534Ion.Response,
                        new Fns534IonResponseDocumentReceiver(
                            GetDocumentReceiver(),
                            new Fns534IonSendDeliveryNotificationJobAppender(CreateFns534SendDeliveryNotificationJobAppender()))
                    }
                };
        }

        /// <summary>
        /// Creates a new appender on every call. It combines the shared document receiver with the
        /// job manager and queue editor, which are otherwise used only here in this class.
        /// </summary>
        private IFns534SendDeliveryNotificationJobAppender CreateFns534SendDeliveryNotificationJobAppender()
        {
            // GetDocumentReceiver is called again here, so the appender gets its receiver from the
            // provider independently of the receiver that owns the appender.
            return new Fns534SendDeliveryNotificationJobAppender(GetDocumentReceiver(), jobManager, jobQueueEditor);
        }

        /// <summary>
        /// Asks the provider for a document receiver on every call instead of caching one. Whether
        /// repeated calls return the same instance depends on the provider.
        /// </summary>
        private IDocumentReceiver GetDocumentReceiver()
        {
            // Every non-request ION receiver in this map, and every appender, uses the receiver
            // type for documents with detached signatures.
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }

        /// <summary>
        /// Injected services kept for the lifetime of this creator and passed to the receivers
        /// built in CreateMap; none is ever reassigned after construction.
        /// </summary>
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IDocumentContentHashManager documentContentHashManager;
        private readonly IFnsIonRequestParser fnsIonRequestParser;
        private readonly IFnsIonManager ionManager;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDocumentExporter documentExporter;
        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentWithoutNotificationProvider;
        private readonly IFnsIonAccountSelectorProvider ionAccountSelectorProvider;
    }
}
