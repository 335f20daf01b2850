/*
 * Transaction catalogue of the EGR request circulation, made of a request and a response
 * transaction, both bound to the owning DCType.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.EgrRequest
{
    public class EgrRequestTransactionTypes : TransactionTypes
    {
        public EgrRequestTransactionTypes(DCType dcType)
            : base(dcType)
        {
            // Reads DCType, which the base constructor has already set before this body runs.
            this.Request = new TransactionType("request", this.DCType);
            this.Response = new TransactionType("response", this.DCType);
        }

        public readonly TransactionType Request;
        public readonly TransactionType Response;
    }
}
