/*
 * Describes the PackageRequest circulation. It registers the name with a false flag, builds its
 * document and transaction type sets, each given this instance, and exposes them through read-only
 * properties.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageRequest
{
    public class PackageRequestDCType : DCType
    {
        private PackageRequestDocumentTypes documentTypes;
        private PackageRequestTransactionTypes transactionTypes;

        public PackageRequestDCType()
            : base("PackageRequest", false)
        {
            documentTypes = new PackageRequestDocumentTypes(this);
            transactionTypes = new PackageRequestTransactionTypes(this);
        }

        public PackageRequestDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        public PackageRequestTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }
    }
}
