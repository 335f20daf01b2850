using System;

using JetBrains.Annotations;

using KE.API;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    /// <summary>
    /// Builds transport packages for an FNS 534 submission circulation: a message package and a
    /// delivery-notification package. The message package holds the submission, every attachment
    /// and an optional warrant; the notification package holds one receipt. Each document goes
    /// through the same steps. Its content is compressed, the compressed bytes are handed to the
    /// encryptor, and the result is wrapped with the document id, type, file name and a media type
    /// taken from the file name. A separate organization signature entry is then added for each
    /// document. The message package uses GostCipher encryption and the receipt uses none, while
    /// both use Deflate compression.
    /// </summary>
    public class Fns534SubmissionExternPackageFactory : IFns534SubmissionExternPackageFactory
    {
        /// <summary>
        /// All three services are required; a null argument fails here rather than in the middle of
        /// building a package.
        /// </summary>
        public Fns534SubmissionExternPackageFactory([NotNull] IContentEncryptor contentEncryptor, [NotNull] IDocumentSigner documentSigner, [NotNull] IContentCompressor contentCompressor)
        {
            this.contentEncryptor = contentEncryptor ?? throw new ArgumentNullException(nameof(contentEncryptor));
            this.documentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
            this.contentCompressor = contentCompressor ?? throw new ArgumentNullException(nameof(contentCompressor));
        }

        /// <summary>
        /// Documents are added in a fixed order: the submission, then the attachments in the order
        /// FindDocuments returns them, then the warrant if there is one. The local functions below
        /// capture dc and the two constants.
        /// </summary>
        public ExternPackage CreateMessagePackage(IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            const ExternCompressionEnum compressionType = ExternCompressionEnum.Deflate;
            const ExternEncryptionEnum encryptionType = ExternEncryptionEnum.GostCipher;

            // The package is keyed by the circulation id and tagged with the submission
            // transaction type.
            var package = new ExternPackage(ExternDocFlowEnum.EdokFNS534SVPr, dc.Id, TransactionType.Fns534Submission.Submission);
            AddSubmissionToPackage(package);
            AddAttachmentsToPackage(package);
            AddWarrantToPackageIfNeeded(package);
            return package;

            void AddSubmissionToPackage(ExternPackage externPackage)
            {
                AddDocumentAndItsSignatureToPackage(externPackage, dc.GetSubmission(), DocumentType.Fns534Submission.Message);
            }

            void AddAttachmentsToPackage(ExternPackage externPackage)
            {
                foreach (var attachment in dc.FindDocuments<IFns534SubmissionAttachmentDocument>())
                {
                    AddDocumentAndItsSignatureToPackage(externPackage, attachment, DocumentType.Fns534Submission.Attachment);
                }
            }

            void AddWarrantToPackageIfNeeded(ExternPackage externPackage)
            {
                var warrant = dc.FindDocument<IWarrantDocument>();
                // A missing warrant is not an error; the package is simply built without it.
                if (warrant != null)
                    AddDocumentAndItsSignatureToPackage(externPackage, warrant, DocumentType.Fns534Submission.Warrant);
            }

            // Each document entry is added just before its own signature, so the package holds
            // them in document–signature pairs.
            void AddDocumentAndItsSignatureToPackage(ExternPackage externPackage, IDocument document, string documentType)
            {
                var packageDocument = CreatePackageDocument(document, encryptionType, documentType, compressionType);
                externPackage.AddDocument(packageDocument);
                var packageSignature = CreatePackageDocumentSignature(document);
                externPackage.AddSignature(packageSignature);
            }
        }

        /// <summary>
        /// dcId is a Guid and cannot be null, so only the reference arguments are checked. The
        /// transaction name comes from the caller; the notification jobs supply one per kind of
        /// receipt.
        /// </summary>
        public ExternPackage CreateDeliveryNotificationPackage(Guid dcId, string transactionName, IDeliveryNotificationDocument deliveryNotificationDocument)
        {
            if (transactionName == null)
                throw new ArgumentNullException(nameof(transactionName));
            if (deliveryNotificationDocument == null)
                throw new ArgumentNullException(nameof(deliveryNotificationDocument));

            const ExternCompressionEnum compressionType = ExternCompressionEnum.Deflate;
            // Unlike the message package, the receipt is not encrypted, but it is still compressed
            // and signed.
            const ExternEncryptionEnum encryptionType = ExternEncryptionEnum.None;
            var documentType = DocumentType.Fns534Submission.Receipt;

            var package = new ExternPackage(ExternDocFlowEnum.EdokFNS534SVPr, dcId, transactionName);
            package.AddDocument(CreatePackageDocument(deliveryNotificationDocument, encryptionType, documentType, compressionType));
            package.AddSignature(CreatePackageDocumentSignature(deliveryNotificationDocument));
            return package;
        }

        private ExternPackageDocument CreatePackageDocument(
            IDocument document,
            ExternEncryptionEnum encryptionType,
            string documentType,
            ExternCompressionEnum compressionType)
        {
            // Compression comes first and encryption is applied to the compressed bytes, so the
            // receiver must decrypt before it decompresses. The encryptor is also given the
            // document itself along with the chosen encryption type.
            var compressedContent = contentCompressor.Compress(document.GetDocumentContent().GetData(), compressionType);
            var compressedAndEncryptedContent = contentEncryptor.Encrypt(document, compressedContent, encryptionType);

            return new ExternPackageDocument(
                document.Id,
                documentType,
                document.FileName,
                MediaTypeNames.GetAPIMediaTypesByFilename(document.FileName),
                compressionType,
                encryptionType,
                compressedAndEncryptedContent);
        }

        /// <summary>
        /// Signs the original document, not the compressed or encrypted bytes, as the organization.
        /// The signature entry is always tagged Organization and GostCipher, whatever encryption
        /// the document entry used.
        /// </summary>
        private ExternPackageSignature CreatePackageDocumentSignature(IDocument document)
        {
            var signature = documentSigner.Sign(document, Format4Constants.SignatureTypes.Organization);
            var externPackageSignature = new ExternPackageSignature(
                document.Id,
                ExternSignerEnum.Organization,
                ExternEncryptionEnum.GostCipher,
                signature.ReadAllBytes());
            return externPackageSignature;
        }

        private readonly IContentEncryptor contentEncryptor;
        private readonly IDocumentSigner documentSigner;
        private readonly IContentCompressor contentCompressor;
    }
}
