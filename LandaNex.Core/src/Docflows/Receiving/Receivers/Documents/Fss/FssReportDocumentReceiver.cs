/*
 * Receives an FSS report and binds its docflow to an organization and an inspection. Content is
 * fetched and signature-checked, and the content with the signature removed is saved as an
 * FssReportDocument, which also receives the documents creator. After saving, the FSS manager
 * assigns the account suitable for the docflow's organization id, then assigns an inspection.
 * Finally the signatures are saved and the document is exported. A failed signature check or a
 * non-FSS docflow stops the call before any of these writes.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss
{
    public class FssReportDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All eight collaborators are required, and any null one makes the constructor throw
        /// ArgumentNullException.
        /// </summary>
        public FssReportDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver, [NotNull] IDocumentDatabaseSaver documentDatabaseSaver, [NotNull] IDocumentExporter documentExporter, [NotNull] IFssManager fssManager, [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector, [NotNull] ISignatureChecker signatureChecker, [NotNull] ISignatureSaver signatureSaver, [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.fssManager = fssManager ?? throw new ArgumentNullException(nameof(fssManager));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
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

            // The docflow must implement IFssDC because the report document and the manager calls
            // need it. Any other docflow fails here with an ArgumentException naming its type and
            // id, before content is fetched.
            var fssDc = (dc as IFssDC) ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом ФСС", nameof(dc));

            var content = documentContentReceiver.Receive(account, dc, landaNexDocument);

            var signaturesCheckingResult = signatureChecker.Check(landaNexDocument, content);
            // Failure travels in the checking result rather than as a thrown exception, so it is
            // rethrown here to stop before saving.
            if(signaturesCheckingResult.Exception != null)
                throw signaturesCheckingResult.Exception;

            // ContentWithoutSignature is stored rather than the raw content, and the transaction's
            // creation date becomes the document date.
            var fssReportDocument = documentDatabaseSaver.Save(dc, landaNexDocument, signaturesCheckingResult.ContentWithoutSignature, (tmp, type) => new FssReportDocument(fssDc, tmp, transaction.CreationDate, landaNexDocumentsCreator));

            // Organization and inspection are assigned only after the report is stored, and they
            // are called in this order.
            AssignOrganization(fssDc, docflow);
            fssManager.AssignInspection(fssDc);
            // The original signed content is saved alongside the certificates from the check and
            // the detected signature type.
            signatureSaver.Save(fssReportDocument, signaturesCheckingResult.Certificates, landaNexSignatureTypeDetector.Detect(landaNexDocument), content);
            documentExporter.Export(fssReportDocument);
            return fssReportDocument;
        }

        public string DocumentType { get; } = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fss.Report;

        /// <summary>
        /// Looks up the account matching the docflow's organization id for this docflow. Whatever
        /// GetSuitableAccount returns is passed straight to AssignOrganization without a check.
        /// </summary>
        private void AssignOrganization(IFssDC dc, LandaNexDocflow docflow)
        {
            var account = fssManager.GetSuitableAccount(dc, docflow.OrganizationId);
            fssManager.AssignOrganization(dc, account);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IDocumentExporter documentExporter;
        private readonly IFssManager fssManager;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly ISignatureChecker signatureChecker;
        private readonly ISignatureSaver signatureSaver;
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
    }
}
