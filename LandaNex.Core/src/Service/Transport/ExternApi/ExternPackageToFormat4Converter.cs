/*
 * Converts a Package into an ExternPackage by translating enums and names only. Content and
 * signature bytes are copied without decrypting or decompressing. The transaction type and dc type
 * are mapped first. Each document gets mapped compression, encryption and type, a filename from
 * the caller's getFilename callback by document id, and a media type derived from its content type
 * and that filename. Documents are added before signatures.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public class ExternPackageToFormat4Converter : IExternPackageToFormat4Converter
    {
        public ExternPackageToFormat4Converter(ExternParamsConverter<string, string> transactionTypeConverter, IExternParamsConverter<string, string> documentTypesConverter)
        {
            this.transactionTypeConverter = transactionTypeConverter;
            this.documentTypesConverter = documentTypesConverter;
            compressionTypesConverter = new CompressionTypesConverter();
            encryptionTypesConverter = new EncryptionTypesConverter();
            documentContentTypesConverter = new MediaTypeToDocumentContentTypesConverter();
            signatureTypesConverter = new SignatureTypesConverter();
            packageDocflowTypesConverter = new ExternPackageDocflowTypesConverter();
        }

        public ExternPackage ConvertToExternPackage(Package package, Func<Guid, string> getFilename)
        {
            var externTransactionType = transactionTypeConverter.GetExtern(package.TransactionType);
            var externPackage = new ExternPackage(packageDocflowTypesConverter.GetExtern(package.DCType), package.DCId, externTransactionType);
            foreach (var packageDocument in package.GetDocuments())
            {
                var externCompressionType = compressionTypesConverter.GetExtern(packageDocument.CompressionType);
                var externEncryptionType = encryptionTypesConverter.GetExtern(packageDocument.EncryptionType);
                // The callback is called once per document. Its result sets the filename and also
                // feeds the media-type mapping.
                var name = getFilename(packageDocument.Id);
                var type = documentTypesConverter.GetExtern(packageDocument.Type);
                var mediaType = documentContentTypesConverter.GetExtern(packageDocument.ContentType, name);
                // The content stream is read fully into the new document at this point.
                externPackage.AddDocument(new ExternPackageDocument(packageDocument.Id, type, name, mediaType, externCompressionType, externEncryptionType, packageDocument.Content.ReadData(), false,
                    null));
            }
            foreach (var packageSignature in package.GetSignatures())
            {
                var externEncryptionType = encryptionTypesConverter.GetExtern(packageSignature.EncryptionType);
                var externSignatureType = signatureTypesConverter.GetExtern(packageSignature.Type);
                // Each signature keeps the DocumentId of the document it belongs to; only its
                // encryption and signer type are mapped.
                externPackage.AddSignature(new ExternPackageSignature(packageSignature.DocumentId, externSignatureType, externEncryptionType, packageSignature.ContentBytes));
            }
            return externPackage;
        }

        private readonly ExternParamsConverter<string, string> transactionTypeConverter;
        private readonly IExternParamsConverter<string, string> documentTypesConverter;
        private readonly CompressionTypesConverter compressionTypesConverter;
        private readonly EncryptionTypesConverter encryptionTypesConverter;
        private readonly MediaTypeToDocumentContentTypesConverter documentContentTypesConverter;
        private readonly SignatureTypesConverter signatureTypesConverter;
        private readonly ExternPackageDocflowTypesConverter packageDocflowTypesConverter;
    }
}
