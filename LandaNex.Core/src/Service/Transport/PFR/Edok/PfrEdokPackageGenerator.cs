/*
 * Assembles the outgoing transport package for a PFR report docflow in the Edok flow. Each bunch
 * document is signed with the chief's sign type, and that signed output is then GZip-compressed,
 * GostCipher-encrypted and added together with a document description. Each attachment is
 * compressed and encrypted from its raw content, and gets a separate chief signature entry.
 * Requests for a protocol receipt package are refused with NotSupportedException.
 */
using System;

using KE.API;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok
{
    public class PfrEdokPackageGenerator : IPfrPackageGenerator
    {
        public PfrEdokPackageGenerator(
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] IContentEncryptor contentEncryptor,
            [NotNull] IContentCompressor contentCompressor,
            [NotNull] IPfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder
        )
        {
            this.documentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
            this.contentEncryptor = contentEncryptor ?? throw new ArgumentNullException(nameof(contentEncryptor));
            this.contentCompressor = contentCompressor ?? throw new ArgumentNullException(nameof(contentCompressor));
            this.reportDocumentDescriptionBuilder = reportDocumentDescriptionBuilder ?? throw new ArgumentNullException(nameof(reportDocumentDescriptionBuilder));
        }

        public ExternPackage CreateReportPackage(IPFRReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The package is typed PFRReport, keyed by the docflow id, and tagged with the
            // pfr-report transaction URN.
            var externPackage = new ExternPackage(ExternDocFlowEnum.PFRReport, dc.Id, "urn:transaction:pfr-report");
            // сначала сообщения
            foreach(var bunchDocument in dc.GetDocuments<IPFRBunchDocument>())
            {
                externPackage.AddDocument(CreateReportExternPackageDocument(bunchDocument));
            }

            // затем вложения и их подписи
            foreach(var attachmentDocument in dc.GetDocuments<IPFRAttachmentDocument>())
            {
                externPackage.AddDocument(CreateAttachmentExternPackageDocument(attachmentDocument));
                // The signature entry is added right after its attachment and carries the same
                // document id, which ties the two together.
                externPackage.AddSignature(CreateAttachmentExternPackageSignature(attachmentDocument));
            }

            return externPackage;
        }

        /// <summary>
        /// The Edok flow has no organisation receipt for a protocol: its protocols come signed by
        /// the fund, and no receipt job is queued for them.
        /// </summary>
        public ExternPackage CreateProtocolReceiptPackage(IPFRReportDC dc, Guid protocolId)
        {
            // dc may be null here. The null-conditional keeps building the message from failing,
            // so callers always get NotSupportedException.
            throw new NotSupportedException($"Для ДО ЭДОК '{dc?.Id}' квитанция о получении протокола не отправляется");
        }

        private ExternPackageDocument CreateReportExternPackageDocument(IPFRBunchDocument document)
        {
            // For reports, the signer's output is what gets compressed and encrypted, in the order
            // sign, compress, encrypt. No separate signature entry is added.
            var content = EncryptWithCompression(
                document,
                documentSigner.Sign(document, PfrExternSignatureConstants.Chief.SignType),
                ExternCompressionEnum.GZip,
                ExternEncryptionEnum.GostCipher
            );

            // Only report documents get a description. Attachments leave the optional parameter
            // null.
            var documentDescription = reportDocumentDescriptionBuilder.BuildFor(document);
            return CreateExternPackageDocument(
                document,
                "urn:document:pfr-report-report-v2",
                ExternCompressionEnum.GZip,
                ExternEncryptionEnum.GostCipher,
                content, documentDescription);
        }

        private ExternPackageDocument CreateAttachmentExternPackageDocument(IDocument document)
        {
            // Attachments are packed from their stored content unsigned. Their signature travels
            // as a separate entry.
            var content = EncryptWithCompression(
                document,
                document.GetDocumentContent().GetData(),
                ExternCompressionEnum.GZip,
                ExternEncryptionEnum.GostCipher
            );
            return CreateExternPackageDocument(document, "urn:document:pfr-report-attachment", ExternCompressionEnum.GZip, ExternEncryptionEnum.GostCipher, content);
        }

        private ExternPackageSignature CreateAttachmentExternPackageSignature(IDocument document)
        {
            // Signed from the document itself, independent of the encrypted copy built for the
            // package. The signature bytes are read fully into memory.
            var content = documentSigner.Sign(document, PfrExternSignatureConstants.Chief.SignType);
            return new ExternPackageSignature(document.Id,
                                              PfrExternSignatureConstants.Chief.Signer,
                                              ExternEncryptionEnum.GostCipher,
                                              content.ReadAllBytes());
        }

        private IDataWithSize EncryptWithCompression(
            IDocument document,
            IDataWithSize content,
            ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType)
        {
            // Compression always happens before encryption. The encryptor also receives the
            // document alongside the compressed data.
            return contentEncryptor.Encrypt(document, contentCompressor.Compress(content, compressionType), encryptionType);
        }

        private ExternPackageDocument CreateExternPackageDocument(
            IDocument document,
            string documentType,
            ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType,
            IDataWithSize content, DocumentDescription documentDescription = null
        )
        {
            // The media type is inferred from the file name alone. The false flag is the same for
            // every document this class builds.
            return new ExternPackageDocument(document.Id,
                                             documentType,
                                             document.FileName,
                                             MediaTypeNames.GetAPIMediaTypesByFilename(document.FileName),
                                             compressionType,
                                             encryptionType,
                                             content,
                                             false,
                                             documentDescription);
        }

        private readonly IDocumentSigner documentSigner;
        private readonly IContentEncryptor contentEncryptor;
        private readonly IContentCompressor contentCompressor;
        private readonly IPfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder;
    }
}
