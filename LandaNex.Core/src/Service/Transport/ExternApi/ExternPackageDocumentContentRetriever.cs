/*
 * Gets the readable content of one external package document. It maps the document's encryption
 * and compression types to their Format4 equivalents and lets the base retriever decode the
 * content with the given certificate. Decryption failures become
 * ExternPackageDocumentDecryptionException, carrying the package and document identity and the
 * recipient serials.
 */
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public class ExternPackageDocumentContentRetriever : DocumentContentRetrieverBase, IExternPackageDocumentContentRetriever
    {
        public ExternPackageDocumentContentRetriever(IDataCrypt crypt)
            : base(crypt)
        {
            encryptionTypesConverter = new EncryptionTypesConverter();
            compressionTypesConverter = new CompressionTypesConverter();
        }

        public IDataWithSize GetContent(ExternPackage package, ExternPackageDocument packageDocument, Certificate certificate)
        {
            try
            {
                var encryptionType = encryptionTypesConverter.GetFormat4(packageDocument.EncryptionType);
                var compressionType = compressionTypesConverter.GetFormat4(packageDocument.CompressionType);
                return GetContent(packageDocument.Content, encryptionType, compressionType, certificate);
            }
            catch (DataTransportService.DataDecryptionException e)
            {
                // The wrapper's InnerException is passed on, so the new exception's cause is the
                // underlying error rather than the DataDecryptionException itself.
                throw new ExternPackageDocumentDecryptionException(package, packageDocument, e.RecipientsSerials, e.InnerException);
            }
        }

        private readonly EncryptionTypesConverter encryptionTypesConverter;
        private readonly CompressionTypesConverter compressionTypesConverter;
    }
}
