/*
 * Declares the four transaction types of this circulation: request, request acknowledgement,
 * protocol and response. All four are built with the same flags (true, true) around the DCType
 * stored by the base class.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Ion
{
    public class IonTransactionTypes : TransactionTypes
    {
        public IonTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("request", true, DCType, true);
            RequestAcknowledgement = new TransactionType("requestAcknowledgement", true, DCType, true);
            Protocol = new TransactionType("protocol", true, DCType, true);
            Response = new TransactionType("response", true, DCType, true);
        }

        public readonly TransactionType Request;
        public readonly TransactionType RequestAcknowledgement;
        public readonly TransactionType Protocol;
        public readonly TransactionType Response;
    }
}
