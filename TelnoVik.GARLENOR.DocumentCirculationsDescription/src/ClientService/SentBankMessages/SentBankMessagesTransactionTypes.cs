/*
 * Declares the request and response transaction types for sent bank message descriptions; only the
 * response is flagged for compression when sent, and neither is logged.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages
{
    public class SentBankMessagesTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Request;
        public readonly TransactionType Response;


        public SentBankMessagesTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("sentBankMessagesDescriptionRequest", false, DCType, false);
            Response = new TransactionType("sentBankMessagesDescription", true, DCType, false);
        }
    }
}
