/*
 * Receives an appendix to a PFR protocol. After validating the arguments and that the container is
 * a PFR report, it loads the document content and finds which protocol in the same transaction the
 * appendix belongs to. It then saves a PFRReportProtocolAppendixDocument linked to that protocol's
 * document in the container. Signatures from the incoming document are then recorded against the
 * saved appendix. The protocol lookup follows a fixed priority list of protocol types, and a
 * transaction holding none of them makes the receive fail before anything is saved.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr
{
    public class PfrProtocolAppendixDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly ISignatureReceiver signatureReceiver;

        /// <summary>
        /// Order matters: if a transaction holds both a BPI protocol and an EDOK check protocol,
        /// GetSuitableProtocol picks the BPI one because it is listed first.
        /// </summary>
        private readonly string[] SuitableProtocolTypes =
        {
            Models.Types.DocumentType.PfrReport.BPI.Protocol,
            Models.Types.DocumentType.PfrReport.EDOK.ProtocolCheck,
            Models.Types.DocumentType.PfrReport.EDOK.ProtocolRefinementNotice
        };

        public PfrProtocolAppendixDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureReceiver signatureReceiver
        )
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // Non-PFR containers are rejected with an ArgumentException naming the container type
            // and id; pfrDC is what the saver and signature receiver get.
            var pfrDC = dc is IPFRReportDC ? (IPFRReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            // Content is read through the generic content receiver with the uncast container,
            // unlike the bunch attachment receiver, which uses a PFR-specific one.
            var documentDataWithSignature = documentContentReceiver.Receive(account, dc, landaNexDocument);

            // The protocol is found among the transaction's incoming documents, and its Id is then
            // used to look up the matching document in the container, which is what the appendix
            // gets linked to.
            var protocolDocumentId = GetSuitableProtocol(dc, transaction).Id;
            var protocolDocument = dc.GetDocument(protocolDocumentId);
            var document = dbSaver.Save(
                pfrDC,
                landaNexDocument,
                documentDataWithSignature,
                (content, contentType) =>
                {
                    // Unlike the bunch attachment, the appendix keeps the content type and a
                    // reference to the protocol document found above.
                    return new PFRReportProtocolAppendixDocument(pfrDC, content, contentType, transaction.CreationDate, protocolDocument, landaNexDocument.Filename);
                }
            );
            // Signatures are attached to the saved appendix, so this step has to come after Save.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, pfrDC, document, landaNexDocument, signature));

            return document;
        }

        public string DocumentType => Models.Types.DocumentType.PfrReport.ProtocolAppendix;

        /// <summary>
        /// Returns the first document found for the earliest listed type. For example, a
        /// transaction holding only an EDOK refinement notice returns that notice after the first
        /// two lookups come back null. If all three return null, an ApplicationException naming the
        /// container is thrown.
        /// </summary>
        private LandaNexDocument GetSuitableProtocol(IDC dc, LandaNexTransaction transaction)
        {
            foreach (var suitableProtocolType in SuitableProtocolTypes)
            {
                var suitableProtocol = transaction.GetFirstDocumentOrDefault(suitableProtocolType);
                if (suitableProtocol != null)
                    return suitableProtocol;
            }
            throw new ApplicationException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не содержит протокола");
        }
    }
}
