/*
 * Defines the circulation named "DCSynchronization" with a false flag. The constructor passes
 * itself to new document and transaction type catalogues, so every type they declare belongs to
 * this circulation, and the properties expose those catalogues.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.DCSynchronization
{
    public class DCSynchronizationDCType : DCType
    {
        public DCSynchronizationDCType()
            : base("DCSynchronization", false)
        {
            documentTypes = new DCSynchronizationDocumentTypes(this);
            transactionTypes = new DCSynchronizationTransactionTypes(this);
        }

        public DCSynchronizationDocumentTypes DocumentTypes { get { return documentTypes; } }
        public DCSynchronizationTransactionTypes TransactionTypes { get { return transactionTypes; } }

        private DCSynchronizationDocumentTypes documentTypes;
        private DCSynchronizationTransactionTypes transactionTypes;
    }
}
