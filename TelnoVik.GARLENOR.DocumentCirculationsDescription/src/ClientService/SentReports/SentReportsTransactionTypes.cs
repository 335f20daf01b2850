/*
 * Declares the request and response transaction types for sent report descriptions; only the
 * response is flagged for compression when sent, and neither is logged.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
    public class SentReportsTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Request;
        public readonly TransactionType Response;

        public SentReportsTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("sentReportsDescriptionRequest", false, DCType, false);
            Response = new TransactionType("sentReportsDescription", true, DCType, false);
        }
    }
}
