/*
 * Defines the seven transaction types of the bank message circulation. Each one is built from a
 * fixed name string and the circulation type it belongs to, so other code can refer to the fields
 * instead of repeating the names.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.BankMessage
{
    public class BankMessageTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Message;
        public readonly TransactionType Confirmation;
        public readonly TransactionType MessageReceipt;
        public readonly TransactionType Acknowledgement;
        public readonly TransactionType AcknowledgementReceipt;
        public readonly TransactionType Protocol;
        public readonly TransactionType ProtocolReceipt;

        public BankMessageTransactionTypes(DCType dcType)
            : base(dcType)
        {
            // Each type is tied to the inherited DCType member, which is read after the base
            // constructor has run, rather than to the dcType parameter directly.
            Message = new TransactionType("message", DCType);
            Confirmation = new TransactionType("confirmation", DCType);
            MessageReceipt = new TransactionType("messageReceipt", DCType);
            Acknowledgement = new TransactionType("acknowledgement", DCType);
            AcknowledgementReceipt = new TransactionType("acknowledgementReceipt", DCType);
            Protocol = new TransactionType("protocol", DCType);
            ProtocolReceipt = new TransactionType("protocolReceipt", DCType);
        }
    }
}
