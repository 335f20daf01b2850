/*
 * Builds the lookup table from PFR report document type keys to the receivers that process
 * incoming documents of those types: seven keys under DocumentType.PfrReport and its BPI group,
 * then six under its EDOK group. The constructor null-checks and stores nine collaborators, and
 * CreateMap distributes them among thirteen newly created receivers, each taking only the subset
 * it needs. Every call yields a fresh dictionary and fresh receiver objects, so separate maps
 * share only the injected collaborators themselves.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.BPI;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.Edok;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.ReceiversMapCreators
{
    public class PfrReportDocumentReceiversMapCreator : IKELiteDocumentReceiversMapCreator
    {
        private readonly IDocumentContentReceiver documentContentReceiver;
        /// <summary>
        /// Used only for the Attachment and BPI Bunch entries; every other content-reading receiver
        /// gets the general documentContentReceiver instead.
        /// </summary>
        private readonly IPfrBunchDocumentContentReceiver pfrBunchDocumentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly ISignatureReceiver signatureReceiver;
        /// <summary>
        /// Passed only to the BPI ReportAcknowledgement and Protocol receivers.
        /// </summary>
        private readonly IPfrReportDCSendErrorRemover pfrReportDcSendErrorRemover;
        /// <summary>
        /// Shared by the two bunch receivers, the BPI one and the EDOK one, and by nothing else in
        /// the map.
        /// </summary>
        private readonly IDCManager dcManager;
        /// <summary>
        /// signatureChecker, landaNexSignatureTypeDetector and signatureSaver are used only by the
        /// EDOK Report receiver; the BPI receivers verify signatures through signatureReceiver
        /// instead.
        /// </summary>
        private readonly ISignatureChecker signatureChecker;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly ISignatureSaver signatureSaver;

        public PfrReportDocumentReceiversMapCreator(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IPfrBunchDocumentContentReceiver pfrBunchDocumentContentReceiverDecorator,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] ISignatureReceiver signatureReceiver,
            [NotNull] IPfrReportDCSendErrorRemover pfrReportDcSendErrorRemover,
            [NotNull] IDCManager dcManager,
            [NotNull] ISignatureChecker signatureChecker,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] ISignatureSaver signatureSaver)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            // The value injected as pfrBunchDocumentContentReceiverDecorator is stored under a
            // different field name, while the exception names the constructor parameter, which is
            // what ArgumentNullException expects.
            pfrBunchDocumentContentReceiver = pfrBunchDocumentContentReceiverDecorator ?? throw new ArgumentNullException(nameof(pfrBunchDocumentContentReceiverDecorator));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.pfrReportDcSendErrorRemover = pfrReportDcSendErrorRemover ?? throw new ArgumentNullException(nameof(pfrReportDcSendErrorRemover));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
        }

        /// <summary>
        /// Returns a new dictionary on each call; keys outside those listed, such as FSS types, are
        /// absent, and because the initializer adds entries with Add, two equal key constants would
        /// make this method throw ArgumentException.
        /// </summary>
        public IDictionary<string, IKELiteDocumentReceiver> CreateMap()
        {
            // Both the BPI and Edok namespaces are imported and each declares a
            // PfrBunchDocumentReceiver and a PfrReportAcknowledgementDocumentReceiver, so those
            // four constructions use namespace-qualified names; dropping the qualifier makes the
            // name ambiguous and the file stops compiling. The DcLastError receiver and five of
            // the six EDOK receivers are built from only the content receiver and the database
            // saver, with no signature-related collaborator.
            return new Dictionary<string, IKELiteDocumentReceiver>
                {
                    //Отчётность в ПФР
                    {
                        DocumentType.PfrReport.Attachment,
                        new PfrBunchAttachmentDocumentReceiver(
                            pfrBunchDocumentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver)
                    },
                    {
                        DocumentType.PfrReport.ProtocolAppendix,
                        new PfrProtocolAppendixDocumentReceiver(
                            documentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver)
                    },
                    {
                        DocumentType.PfrReport.BPI.Bunch,
                        new Documents.Pfr.BPI.PfrBunchDocumentReceiver(
                            pfrBunchDocumentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver,
                            dcManager)
                    },
                    {
                        DocumentType.PfrReport.BPI.ReportDescription,
                        new PfrReportDescriptionDocumentReceiver(
                            documentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver)
                    },
                    {
                        DocumentType.PfrReport.BPI.DcLastError,
                        new PfrSendErrorDocumentReceiver(documentContentReceiver, documentDatabaseSaver)
                    },
                    {
                        DocumentType.PfrReport.BPI.ReportAcknowledgement,
                        new Documents.Pfr.BPI.PfrReportAcknowledgementDocumentReceiver(
                            documentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver,
                            pfrReportDcSendErrorRemover)
                    },
                    {
                        DocumentType.PfrReport.BPI.Protocol,
                        new PfrReportProtocolDocumentReceiver(
                            documentContentReceiver,
                            documentDatabaseSaver,
                            signatureReceiver,
                            pfrReportDcSendErrorRemover)
                    },

                    //Отчётность в ПФР (EDOK)
                    {
                        DocumentType.PfrReport.EDOK.Report,
                        new Documents.Pfr.Edok.PfrBunchDocumentReceiver(
                            documentContentReceiver,
                            signatureChecker,
                            documentDatabaseSaver,
                            signatureSaver,
                            landaNexSignatureTypeDetector,
                            dcManager)
                    },
                    {
                        DocumentType.PfrReport.EDOK.ReportAcknowledgement,
                        new Documents.Pfr.Edok.PfrReportAcknowledgementDocumentReceiver(documentContentReceiver,documentDatabaseSaver)
                    },
                    {
                        DocumentType.PfrReport.EDOK.ProtocolCheck,
                        new PfrProtocolPositiveDocumentReceiver(
                           documentContentReceiver,
                           documentDatabaseSaver)
                    },
                    {
                        DocumentType.PfrReport.EDOK.ProtocolRefinementNotice,
                        new PfrProtocolSuppositiveDocumentReceiver(
                            documentContentReceiver,
                            documentDatabaseSaver)
                    },
                    {
                        DocumentType.PfrReport.EDOK.ProtocolRefinementNoticeReceipt,
                        new PfrProtocolProviderReceiptDocumentReceiver(documentContentReceiver,documentDatabaseSaver)
                    },
                    {
                        DocumentType.PfrReport.EDOK.DeclineNotice,
                        new PfrDeclineNoticeDocumentReceiver(documentContentReceiver,documentDatabaseSaver)
                    },
                };
        }
    }
}
