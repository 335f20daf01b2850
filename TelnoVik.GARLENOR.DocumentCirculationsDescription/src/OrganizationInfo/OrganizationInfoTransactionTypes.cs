/*
 * Defines the single organizationInfo transaction type, built with the four-argument constructor
 * and explicit true and false flags.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo
{
    public class OrganizationInfoTransactionTypes : TransactionTypes
    {
        public readonly TransactionType OrganizationInfo;

        public OrganizationInfoTransactionTypes(DCType dcType)
            : base(dcType)
        {
            OrganizationInfo = new TransactionType("organizationInfo", true, DCType, false);
        }
    }
}
