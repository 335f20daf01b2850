/*
 * Defines the organizationsList circulation type and builds its transaction and document type
 * sets, passing itself to each.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList
{
    public class OrganizationsListDCType : DCType
    {
        public OrganizationsListDCType() : base("organizationsList", false)
        {
            // Runs before documentTypes is assigned, so while the transaction types constructor
            // runs, this object's DocumentTypes is still null.
            transactionTypes = new OrganizationsListTransactionTypes(this);
            documentTypes = new OrganizationsListDocumentTypes(this);
        }

        public OrganizationsListTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        public OrganizationsListDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        private OrganizationsListTransactionTypes transactionTypes;
        private OrganizationsListDocumentTypes documentTypes;
    }
}
