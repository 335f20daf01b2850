/*
 * Declares request and response transaction types; here the request is flagged for compression
 * when sent and the response is not, and neither is logged.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information
{
    public class InformationTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Request;
        public readonly TransactionType Response;

        public InformationTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("request", true, DCType, false);
            Response = new TransactionType("response", false, DCType, false);
        }
    }
}
