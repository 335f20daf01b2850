/*
 * Reads a package document's stored bytes and passes them, with that document's own encryption and
 * compression types and the given certificate, to the shared base retrieval, turning a decryption
 * failure into one that names the package and document.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public class PackageDocumentContentRetriever : DocumentContentRetrieverBase, IPackageDocumentContentRetriever
    {
        public PackageDocumentContentRetriever(IDataCrypt crypt)
            : base(crypt)
        {
        }

        public IDataWithSize GetContent(Package package, PackageDocument packageDocument, Certificate certificate)
        {
            try
            {
                return GetContent(packageDocument.Content.ReadData(), packageDocument.EncryptionType, packageDocument.CompressionType, certificate);
            }
            catch (DataTransportService.DataDecryptionException x)
            {
                // The recipient serials and the inner cause are carried over, so callers still see
                // which certificates the content was encrypted for.
                throw new PackageDocumentDecryptionException(package, packageDocument, x.RecipientsSerials, x.InnerException);
            }
        }
    }
}
