/*
 * Receives the package description of an SFR report and, unlike the other receivers in this set,
 * checks its signatures itself before saving. The document content is read, and the signature
 * service chosen for this document checks it. The check yields the content without its signature
 * plus the signer certificates, and any check exception is rethrown so nothing is stored. The
 * stripped content is saved as an SfrReportPackageDescriptionDocument, and each signer certificate
 * is registered with a signature record whose type depends on the transaction type. Finally the
 * saved document is passed to the exporter.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportPackageDescriptionDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly ISignatureServiceSelector signatureServiceSelector;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly IDocumentExporter documentExporter;

        public SfrReportPackageDescriptionDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] ISignatureServiceSelector signatureServiceSelector,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] IDocumentExporter documentExporter
        )
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.signatureServiceSelector = signatureServiceSelector ?? throw new ArgumentNullException(nameof(signatureServiceSelector));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException(nameof(signaturesManager));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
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

            // Non-SFR containers are rejected with an ArgumentException naming type and id; sfrDc
            // is only needed by the document factory below.
            var sfrDc = dc is ISfrReportDC ? (ISfrReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));

            // The data returned here still carries its signatures; the check below separates them
            // from the content.
            var documentDataWithSignature = documentContentReceiver.Receive(account, dc, landaNexDocument);
            var signaturesCheckingResult = CheckSignatures(landaNexDocument, documentDataWithSignature);
            // The check reports failure through its Exception field rather than throwing, so it is
            // rethrown here to stop before anything reaches the database.
            if (signaturesCheckingResult.Exception != null)
                throw signaturesCheckingResult.Exception;

            var result = documentDatabaseSaver.Save(
                dc,
                landaNexDocument,
                signaturesCheckingResult.ContentWithoutSignature,
                (content, type) => new SfrReportPackageDescriptionDocument(sfrDc, content, transaction.CreationDate)
            );

            // Signatures must be saved after the document because each record refers to it. The
            // full signed data is passed along with every certificate.
            SaveSignature(result, signaturesCheckingResult.Certificates, GetSignatureType(transaction.Type), documentDataWithSignature);

            // Export comes last, after the document and all its signature records have been saved.
            documentExporter.Export(result);

            return result;
        }

        public string DocumentType => Models.Types.DocumentType.SfrReport.PackageDescription;

        /// <summary>
        /// Report and ProtocolProviderReceipt transactions mark signatures as Provider, and every
        /// other transaction type falls to Inspection. String == compares by value, so a null type
        /// also gives Inspection.
        /// </summary>
        private LandaNexSignatureType GetSignatureType(string transactionType)
        {
            if (transactionType == Models.Types.TransactionType.SfrReport.Report || transactionType == Models.Types.TransactionType.SfrReport.ProtocolProviderReceipt)
                return LandaNexSignatureType.NonPfrSignatureType.Provider;
            return LandaNexSignatureType.NonPfrSignatureType.Inspection;
        }

        /// <summary>
        /// The signature service is chosen for each document, so how signatures are checked depends
        /// on what selector returns for this landaNexDocument.
        /// </summary>
        private SignaturesCheckingResult CheckSignatures(
            LandaNexDocument landaNexDocument,
            IDataWithSize documentDataWithSignature
        )
        {
            var signatureService = signatureServiceSelector.SelectFor(landaNexDocument);
            var signaturesCheckingData = new SignaturesCheckingData {ContentToCheck = documentDataWithSignature};
            return signatureService.CheckSignatures(signaturesCheckingData);
        }

        private void SaveSignature(
            IDocument document,
            TelnoVik.GARLENOR.Cryptography.Certificate[] signerCertificates,
            LandaNexSignatureType signatureType,
            IDataWithSize documentDataWithSignature
        )
        {
            // One signature record per signer certificate; an empty array leaves the document with
            // no saved signatures and raises no error.
            foreach (var signerCertificate in signerCertificates)
            {
                // The certificate returned by the manager, not the one from the check, is what the
                // signature record refers to.
                var certificate = certificateManager.AddCertificateIfNotExists(signerCertificate, true);
                signaturesManager.SaveSignatureOrGetExisting(
                    document,
                    certificate,
                    signatureType,
                    documentDataWithSignature
                );
            }
        }
    }
}
