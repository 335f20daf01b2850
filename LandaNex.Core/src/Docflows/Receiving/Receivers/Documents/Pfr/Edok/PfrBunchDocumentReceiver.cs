/*
 * Stores an incoming EDOK PFR report as a PFRBunchDocument after checking its signature. Receive
 * validates the arguments, requires a PFR report DC, fetches the content and passes it to the
 * signature checker, whose result drives the rest. A failed check is rethrown; otherwise the
 * content without the signature is saved. The DC's send time is then filled from the transaction
 * if it is empty. Last, the certificates, the detected signature type and the original signed
 * content are stored for the saved bunch.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.Edok
{
    public class PfrBunchDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All six dependencies are mandatory; a null one throws ArgumentNullException at
        /// construction.
        /// </summary>
        public PfrBunchDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] ISignatureChecker signatureChecker,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureSaver signatureSaver,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] IDCManager dcManager
        )
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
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

            // Rejects non-PFR DCs before any content is fetched; the exception message names the
            // DC's type and id.
            var pfrDC = (dc as IPFRReportDC) ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            var documentContent = documentContentReceiver.Receive(account, dc, landaNexDocument);

            var checkingResult = signatureChecker.Check(landaNexDocument, documentContent);

            // A failed check aborts before anything is written, so neither the bunch, the send
            // time nor the signatures are stored.
            if(checkingResult.Exception != null)
                throw checkingResult.Exception;

            // Only the stripped content becomes the document body; the full signed content stays
            // in documentContent for the signature save below.
            var bunch = dbSaver.Save(pfrDC, landaNexDocument, checkingResult.ContentWithoutSignature, (content, contentType) => new PFRBunchDocument(pfrDC, content, transaction.CreationDate));

            // Runs after the bunch is saved and before the signatures are saved, so an exception
            // from the signature save leaves the bunch and the send time already written.
            UpdateSendTime(transaction, dc);

            signatureSaver.Save(bunch, checkingResult.Certificates, landaNexSignatureTypeDetector.Detect(landaNexDocument), documentContent);

            return bunch;
        }

        public string DocumentType => DocumentTypes.PfrReport.EDOK.Report;

        /// <summary>
        /// Sets the send time only when the DC has none, so the first report's transaction date is
        /// kept and later ones do not overwrite it.
        /// </summary>
        private void UpdateSendTime(LandaNexTransaction transaction, IDC dc)
        {
            if(!dc.SendTime.HasValue)
                dcManager.UpdateSendTime(dc, transaction.CreationDate);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly ISignatureChecker signatureChecker;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly ISignatureSaver signatureSaver;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly IDCManager dcManager;
    }
}
