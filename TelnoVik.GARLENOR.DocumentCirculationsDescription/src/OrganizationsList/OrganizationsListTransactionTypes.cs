/*
 * Defines the request and list transaction types of the organizations-list circulation. Both use
 * the four-argument constructor with both flags false, and their name strings differ from the
 * field names.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList
{
    public class OrganizationsListTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Request;
        public readonly TransactionType OrganizationsList;

        public OrganizationsListTransactionTypes(DCType dcType)
            : base(dcType)
        {
            Request = new TransactionType("organizationsListRequest", false, DCType, false);
            OrganizationsList = new TransactionType("organizationsList", false, DCType, false);
        }
    }
}
