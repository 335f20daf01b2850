/*
 * Turns one incoming BPI bunch document from a PFR docflow into a stored PFRBunchDocument. Receive
 * checks every argument, requires the DC to be a PFR report DC, fetches the content through the
 * PFR-specific content receiver, and builds a FullBunchDescription from the incoming document and
 * its docflow. The saver then stores the bunch, and each attached signature is recorded against
 * that stored bunch. Finally the DC's send time is set from the transaction if it has none yet.
 * DocumentType is the key that ties this receiver to BPI bunch documents.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.BPI
{
    public class PfrBunchDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Every dependency is required; a null one fails construction with ArgumentNullException
        /// rather than failing later inside Receive.
        /// </summary>
        public PfrBunchDocumentReceiver([NotNull] IPfrBunchDocumentContentReceiver pfrBunchDocumentContentReceiver, [NotNull] IDocumentDatabaseSaver dbSaver, [NotNull] ISignatureReceiver signatureReceiver, [NotNull] IDCManager dcManager)
        {
            this.pfrBunchDocumentContentReceiver = pfrBunchDocumentContentReceiver ?? throw new ArgumentNullException(nameof(pfrBunchDocumentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));

            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));

            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // A DC of any other kind is rejected here, before any content is fetched or saved; the
            // exception message carries the DC's type and id.
            var pfrDC = (dc as IPFRReportDC) ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            var documentContent = pfrBunchDocumentContentReceiver.Receive(account, pfrDC, landaNexDocument);

            var fullBunchDescription = CreateBunchDescription(docflow, landaNexDocument);

            // The factory is handed to the saver, which supplies the content; the stored bunch
            // gets the description built above and the transaction's creation date.
            var bunch = dbSaver.Save(pfrDC, landaNexDocument, documentContent, (content, contentType) => new PFRBunchDocument(pfrDC, fullBunchDescription, content, transaction.CreationDate));

            // Signatures are processed only after Save, because each one is attached to the stored
            // bunch; a document with no signatures simply skips this step.
            landaNexDocument.Signatures.ForEach(signature => { signatureReceiver.Receive(account, pfrDC, bunch, landaNexDocument, signature); });

            UpdateSendTime(transaction, dc);

            return bunch;
        }

        public string DocumentType => DocumentTypes.PfrReport.BPI.Bunch;

        /// <summary>
        /// Mixes two sources: the file name, correction type, Gfv and reporting period come from
        /// the incoming document, while the registration number comes from the docflow description.
        /// </summary>
        private FullBunchDescription CreateBunchDescription(LandaNexDocflow docflow, LandaNexDocument landaNexDocument)
        {
            return new FullBunchDescription
            {
                FileName = landaNexDocument.Filename,
                CorrectionType = landaNexDocument.Description.CorrectionType,
                Gfv = landaNexDocument.Description.Gfv,
                RegNumber = docflow.Description.PfrRegistrationNumber,
                ReportingPeriod = landaNexDocument.Description.ReportingPeriod
            };
        }

        /// <summary>
        /// Keeps the first recorded send time: once SendTime is set, documents received later for
        /// the same DC leave it unchanged.
        /// </summary>
        private void UpdateSendTime(LandaNexTransaction transaction, IDC dc)
        {
            if(dc.SendTime != null)
                return;

            dcManager.UpdateSendTime(dc, transaction.CreationDate);
        }

        private readonly IPfrBunchDocumentContentReceiver pfrBunchDocumentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDCManager dcManager;
    }
}
