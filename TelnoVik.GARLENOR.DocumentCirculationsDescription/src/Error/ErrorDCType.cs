/*
 * Describes the Error circulation. It registers the name Error with a false flag, builds its
 * document and transaction type sets, each given a reference to this instance, and exposes them
 * through typed read-only properties.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Error
{
    public class ErrorDCType : DCType
    {
        public ErrorDCType()
            : base("Error", false)
        {
            documentTypes = new ErrorDocumentTypes(this);
            transactionTypes = new ErrorTransactionTypes(this);
        }

        public ErrorDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        public ErrorTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        private ErrorDocumentTypes documentTypes;
        private ErrorTransactionTypes transactionTypes;
    }
}
