/*
 * Maps Sfr report document type keys to their receivers. The constructor null-checks and stores
 * fourteen dependencies, and CreateMap composes them into nine receivers. Seven wrap a document
 * receiver that the provider supplies for documents with detached signatures. The report document
 * and package description receivers are instead built from content, database, export, signature
 * and certificate services. Two protocol receivers also take the job appender that was injected
 * into the constructor.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class SfrReportDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        public SfrReportDocumentReceiversMapCreator(
            [NotNull] IDocumentReceiverProvider documentReceiverProvider,
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] ISignatureChecker signatureChecker,
            [NotNull] ISignatureSaver signatureSaver,
            [NotNull] ISfrSectionManager sfrSectionManager,
            [NotNull] ISignatureServiceSelector signatureServiceSelector,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender,
            [NotNull] ISfrReportDcManager sfrManager,
            [NotNull] ISfrSubjectManager sfrSubjectManager)
        {
            // Every argument is rejected when null, so CreateMap can pass fields on unchecked and
            // a missing registration fails at construction.
            this.documentReceiverProvider = documentReceiverProvider ?? throw new ArgumentNullException(nameof(documentReceiverProvider));
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
            this.sfrSectionManager = sfrSectionManager ?? throw new ArgumentNullException(nameof(sfrSectionManager));
            this.signatureServiceSelector = signatureServiceSelector ?? throw new ArgumentNullException(nameof(signatureServiceSelector));
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException(nameof(signaturesManager));
            // One appender instance is injected and stored here, and CreateMap passes that same
            // object to both the protocol check and the protocol refinement notice receivers. The
            // Fns534 map instead builds a fresh appender for each entry.
            this.sfrReportProtocolAbonentReceiptJobAppender = sfrReportProtocolAbonentReceiptJobAppender ?? throw new ArgumentNullException(nameof(sfrReportProtocolAbonentReceiptJobAppender));
            this.sfrManager = sfrManager ?? throw new ArgumentNullException(nameof(sfrManager));
            this.sfrSubjectManager = sfrSubjectManager ?? throw new ArgumentNullException(nameof(sfrSubjectManager));
        }

        /// <summary>
        /// Returns a new dictionary on every call, with new receiver objects each time. Because the
        /// initializer uses Add, two equal type keys would throw ArgumentException when the map is
        /// built.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // The content receiver, database saver and exporter are each passed to both the report
            // document and package description receivers. The report document additionally takes
            // the signature type detector, checker, saver, section manager, sfrManager and subject
            // manager. The package description takes the signature service selector, certificate
            // manager and signatures manager. The remaining seven entries need only a provider
            // receiver, plus the shared appender for the two protocol types.
            return new Dictionary<string, IKELiteDocumentReceiver>
            {
                {DocumentType.SfrReport.ReportDocument, new SfrReportDocumentReceiver(documentContentReceiver, documentDatabaseSaver, documentExporter, landaNexSignatureTypeDetector, signatureChecker, signatureSaver, sfrSectionManager, sfrManager, sfrSubjectManager)},
                {DocumentType.SfrReport.Acknowledgement, new SfrReportAcknowledgementDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())},
                {DocumentType.SfrReport.Attachment, new SfrReportAttachmentDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())},
                {DocumentType.SfrReport.DeclineNotice, new SfrReportDeclineNoticeDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())},
                {DocumentType.SfrReport.ImpossibleDeliveryNotice, new SfrReportImpossibleDeliveryNoticeDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())},
                {DocumentType.SfrReport.PackageDescription, new SfrReportPackageDescriptionDocumentReceiver(documentContentReceiver, signatureServiceSelector, documentDatabaseSaver, certificateManager, signaturesManager, documentExporter)},
                {DocumentType.SfrReport.ProtocolCheck, new SfrReportProtocolCheckDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver(), sfrReportProtocolAbonentReceiptJobAppender)},
                {DocumentType.SfrReport.ProtocolRefinementNotice, new SfrReportProtocolRefinementNoticeDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver(), sfrReportProtocolAbonentReceiptJobAppender)},
                {DocumentType.SfrReport.ProtocolRefinementNoticeReceipt, new SfrReportProtocolRefinementNoticeReceiptDocumentReceiver(GetDocumentWithDetachedSignaturesReceiver())},
            };
        }

        /// <summary>
        /// Called once per entry that needs it, which is seven times for each map. Whether the
        /// results are one shared object depends on the provider.
        /// </summary>
        private IDocumentReceiver GetDocumentWithDetachedSignaturesReceiver()
        {
            return documentReceiverProvider.GetFor(DocumentReceiverType.DocumentWithDetachedSignaturesReceiver);
        }

        /// <summary>
        /// Set once in the constructor and never reassigned, so repeated CreateMap calls use the
        /// same collaborators, including the one shared appender.
        /// </summary>
        private readonly IDocumentReceiverProvider documentReceiverProvider;
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly IDocumentExporter documentExporter;
        private readonly ISignatureChecker signatureChecker;
        private readonly ISignatureSaver signatureSaver;
        private readonly ISfrSectionManager sfrSectionManager;
        private readonly ISignatureServiceSelector signatureServiceSelector;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender;
        private readonly ISfrReportDcManager sfrManager;
        private readonly ISfrSubjectManager sfrSubjectManager;
    }
}
