/*
 * Builds outgoing SFR transport packages for a report document circulation. A report package gets
 * a single document. It is built from the circulation's main document, which is signed with the
 * chief signature type, GZip-compressed, passed through the encryptor with encryption set to None,
 * and given a description from the SFR description builder. A protocol abonent receipt package
 * gets the circulation id and transaction type only, with no documents. Both methods reject a null
 * circulation. The compression and encryption values used to process the content are passed again
 * when the package document is built, so the two must stay in step.
 */
using System;

using JetBrains.Annotations;

using KE.API;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public class SfrEdokPackageGenerator : ISfrEdokPackageGenerator
    {
        public SfrEdokPackageGenerator(
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] IContentEncryptor contentEncryptor,
            [NotNull] IContentCompressor contentCompressor,
            [NotNull] ISfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder)
        {
            this.documentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
            this.contentEncryptor = contentEncryptor ?? throw new ArgumentNullException(nameof(contentEncryptor));
            this.contentCompressor = contentCompressor ?? throw new ArgumentNullException(nameof(contentCompressor));
            this.reportDocumentDescriptionBuilder = reportDocumentDescriptionBuilder ?? throw new ArgumentNullException(nameof(reportDocumentDescriptionBuilder));
        }

        public ExternPackage CreateReportPackage(ISfrReportDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            var externPackage = new ExternPackage(ExternDocFlowEnum.Sfr, dc.Id, TransactionType.SfrReport.Report);

            // The main document is cast directly, so a main document of any other type throws
            // InvalidCastException.
            externPackage.AddDocument(CreateReportExternPackageDocument((ISfrReportDocument)dc.MainDocument));

            return externPackage;
        }

        public ExternPackage CreateProtocolAbonentReceiptPackage(ISfrReportDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            // No document is added; this package carries only the flow, circulation id and
            // transaction type.
            var externPackage = new ExternPackage(ExternDocFlowEnum.Sfr, dc.Id, TransactionType.SfrReport.ProtocolAbonentReceipt);

            return externPackage;
        }

        private ExternPackageDocument CreateReportExternPackageDocument(ISfrReportDocument document)
        {
            var signedContent = documentSigner.Sign(document, LandaNexSignatureType.PfrSignatureType.Chief);

            // Compression and encryption are applied to the signed content, so the signature
            // covers the uncompressed document.
            IDataWithSize encryptedContent = EncryptWithCompression(document, signedContent, ExternCompressionEnum.GZip, ExternEncryptionEnum.None);

            var documentDescription = reportDocumentDescriptionBuilder.BuildFor(document);

            // These compression and encryption values describe the content built above; changing
            // one without the other leaves the package metadata out of step with its bytes.
            return CreateExternPackageDocument(document, DocumentType.SfrReport.ReportDocument, ExternCompressionEnum.GZip, ExternEncryptionEnum.None, encryptedContent, documentDescription);
        }

        private IDataWithSize EncryptWithCompression(IDocument document, IDataWithSize content, ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType)
        {
            // Compression runs first, and its output is what the encryptor receives.
            return contentEncryptor.Encrypt(document, contentCompressor.Compress(content, compressionType), encryptionType);
        }

        private ExternPackageDocument CreateExternPackageDocument(IDocument document, string documentType, ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType, IDataWithSize content, DocumentDescription documentDescription = null)
        {
            // The media type is taken from the file name's extension.
            return new ExternPackageDocument(document.Id, documentType, document.FileName, MediaTypeNames.GetAPIMediaTypesByFilename(document.FileName), compressionType, encryptionType, content, false, documentDescription);
        }

        private readonly IDocumentSigner documentSigner;

        private readonly IContentEncryptor contentEncryptor;

        private readonly IContentCompressor contentCompressor;

        private readonly ISfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder;
    }
}
