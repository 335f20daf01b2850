/*
 * Builds the lookup table that maps each FSS document type key to the receiver object that handles
 * incoming documents of that type. The constructor null-checks and stores every collaborator, and
 * CreateMap hands them out to five newly built receivers, one per key, each getting only the
 * subset it needs. Three of those receivers take no raw collaborators except a generic receiver
 * fetched from the receiver provider for documents with detached signatures. Nothing is cached:
 * each CreateMap call constructs a fresh dictionary and fresh receiver instances.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class FssDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        /// <summary>
        /// Used only to fetch the detached-signature receiver for the DateConfirmation, Error and
        /// ErrorReceipt entries; no other entry touches it.
        /// </summary>
        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly IFssManager fssManager;
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly IDocumentExporter documentExporter;
        /// <summary>
        /// archiveProvider and receiptDataExtractor are passed only to the Receipt receiver, so
        /// removing that entry leaves both fields unused.
        /// </summary>
        private readonly IZipArchiveProvider archiveProvider;
        private readonly IReceiptDataExtractor receiptDataExtractor;
        private readonly ISignatureChecker signatureChecker;
        private readonly ISignatureSaver signatureSaver;
        /// <summary>
        /// Passed only to the Report receiver, which is also the only one here built from eight
        /// collaborators at once.
        /// </summary>
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;

        public FssDocumentReceiversMapCreator(
            [NotNull] IDocumentReceiverProvider documentReceiverProvider,
            [NotNull] IFssManager fssManager,
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] IZipArchiveProvider archiveProvider,
            [NotNull] IReceiptDataExtractor receiptDataExtractor,
            [NotNull] ISignatureChecker signatureChecker,
            [NotNull] ISignatureSaver signatureSaver,
            [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            // The [NotNull] attributes are only annotations for static analysis; these runtime
            // checks are what reject a null dependency, so the failure happens at construction
            // instead of later inside a receiver when a document arrives.
            this.documentReceiverProvider = documentReceiverProvider ?? throw new ArgumentNullException(nameof(documentReceiverProvider));
            this.fssManager = fssManager ?? throw new ArgumentNullException(nameof(fssManager));
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.archiveProvider = archiveProvider ?? throw new ArgumentNullException(nameof(archiveProvider));
            this.receiptDataExtractor = receiptDataExtractor ?? throw new ArgumentNullException(nameof(receiptDataExtractor));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
        }

        /// <summary>
        /// Returns a new mutable dictionary on every call, so a caller may change it without
        /// affecting later maps; a key not listed here, such as a PFR type, throws
        /// KeyNotFoundException through the indexer or returns false through TryGetValue.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // The collection initializer calls Add for each entry, so if two of the
            // DocumentType.Fss constants ever held the same string, CreateMap would throw
            // ArgumentException rather than keep one receiver. The DateConfirmation receiver also
            // gets fssManager and documentExporter, while Error and ErrorReceipt get the
            // detached-signature receiver alone.
            return new Dictionary<string, IKELiteDocumentReceiver>
                {
                    //Расписки и отчёты из ФСС
                    {
                        DocumentType.Fss.Report,
                        new FssReportDocumentReceiver(documentContentReceiver, documentDatabaseSaver, documentExporter, fssManager, landaNexSignatureTypeDetector,
                                                      signatureChecker, signatureSaver, landaNexDocumentsCreator)
                    },
                    {
                        DocumentType.Fss.DateConfirmation,
                        new FssDateConfirmationDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver(), fssManager, documentExporter)
                    },
                    {
                        DocumentType.Fss.Error,
                        new FssErrorDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())
                    },
                    {
                        DocumentType.Fss.ErrorReceipt,
                        new FssErrorReceiptDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())
                    },
                    //Расписки и отчёты из КЛИТ-ФСС
                    {
                        DocumentType.Fss.Receipt,
                        new FssReceiptDocumentReceiver(documentContentReceiver, documentDatabaseSaver,
                                                       landaNexSignatureTypeDetector,
                                                       documentExporter, archiveProvider, receiptDataExtractor,
                                                       signatureChecker, signatureSaver)
                    },
                };
        }

        /// <summary>
        /// Asks the provider anew on each call, and CreateMap calls it three times, so whether the
        /// three receivers share one instance depends entirely on the provider.
        /// </summary>
        private IDocumentReceiver GetDocumentWithDetachedSignaturesReceiver()
        {
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }
    }
}
