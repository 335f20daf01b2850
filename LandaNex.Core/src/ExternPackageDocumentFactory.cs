/*
 * Turns a stored document into a transport package document by compressing its content and then
 * encrypting the result for the recipients' certificates, as the chosen modes demand. Create runs
 * these two steps in that order, so encryption always works on the output of the compression step.
 * The media type name is derived from the document's content type and file name. The crypt service
 * is created on first GostCipher use and reused afterwards. Unknown compression or encryption
 * values throw ArgumentOutOfRangeException.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    using JetBrains.Annotations;
    using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

    public class ExternPackageDocumentFactory : IExternPackageDocumentFactory
    {
        public ExternPackageDocumentFactory([NotNull]ICryptServiceFactory cryptServiceFactory, [NotNull]ICryptographyTypeConverter cryptographyTypeConverter, [NotNull]IMediaTypeToContentTypesConverter mediaTypeConverter)
        {
            this.cryptServiceFactory = cryptServiceFactory ?? throw new ArgumentNullException("cryptServiceFactory");
            this.cryptographyTypeConverter = cryptographyTypeConverter ?? throw new ArgumentNullException("cryptographyTypeConverter");
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException("mediaTypeConverter");
        }

        public ExternPackageDocument Create(IDocument document, string documentType, ExternCompressionEnum compression, ExternEncryptionEnum encryption, params Certificate[] recipientsCertificates)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // The certificate array may be empty but not null; with None encryption it is never
            // read.
            if (recipientsCertificates == null)
                throw new ArgumentNullException("recipientsCertificates");

            // Although named result, this holds the file name, which feeds both the descriptive
            // text given to Encrypt and the media type lookup.
            var result = document.FileName;
            var compressedContent = CompressIfNeeded(document, documentType, compression);
            var encryptedContent = EncryptIfNeeded(document, documentType, encryption, recipientsCertificates, compressedContent, result);
            var transportDocument = new ExternPackageDocument(document.Id, documentType, result, mediaTypeConverter.GetMediaTypeName(document.ContentType, result), compression, encryption, encryptedContent, false, null);

            return transportDocument;
        }

        private IDataWithSize EncryptIfNeeded(IDocument document, string documentType, ExternEncryptionEnum encryption, Certificate[] recipientsCertificates, IDataWithSize compressedContent, string fileName)
        {
            switch (encryption)
            {
            case ExternEncryptionEnum.None:
                return compressedContent;
            case ExternEncryptionEnum.GostCipher:
                // The enum value is mapped to the library's cryptography type, and the last
                // argument describes the document, showing a null file name as <unnamed>.
                return CryptService.Encrypt(
                    cryptographyTypeConverter.ToLandaNexCryptographyType(encryption),
                    compressedContent, recipientsCertificates, string.Format("[document. fileName: '{0}', id: '{1}', type: '{2}']", fileName ?? "<unnamed>", document.Id, documentType));
            default:
                // Values outside None and GostCipher throw instead of sending the content
                // unchanged.
                throw new ArgumentOutOfRangeException("compressedContent", string.Format("unknown encryption type for '{0}' with id '{1}'", documentType, document.Id));
            }
        }

        /// <summary>
        /// PKZip and None read the document content directly; any value not handled here throws.
        /// </summary>
        private IDataWithSize CompressIfNeeded(IDocument document, string documentType, ExternCompressionEnum compression)
        {
            switch (compression)
            {
            case ExternCompressionEnum.PKZip:
                return document.GetDocumentContent().GetZipCompressedData();
            case ExternCompressionEnum.GZip:
                // The raw content is wrapped in GZipCompressedData and its stream is read fully
                // into memory; the using block disposes the stream once it has been read.
                using(var uncompressedContentStream = new GZipCompressedData(document.GetDocumentContent().GetData()).GetStream())
                    return uncompressedContentStream.ReadData();
            case ExternCompressionEnum.None:
                return document.GetDocumentContent().GetData();
            default:
                throw new ArgumentOutOfRangeException("compression", string.Format("unknown compression type for '{0}' with id '{1}'", documentType, document.Id));
            }
        }

        private ICryptService CryptService
        {
            // Created on first access with tryUseStreaming false, so a factory that never encrypts
            // never builds a service at all.
            get { return cryptService ?? (cryptService = cryptServiceFactory.Create(tryUseStreaming: false)); }
        }

        private readonly ICryptServiceFactory cryptServiceFactory;
        private readonly ICryptographyTypeConverter cryptographyTypeConverter;
        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private ICryptService cryptService;
    }
}
