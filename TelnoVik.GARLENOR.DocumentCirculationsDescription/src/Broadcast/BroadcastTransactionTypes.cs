/*
 * Adds one transaction type, "information", bound to the given circulation type; it is flagged for
 * compression when sent and is not logged.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
    public class BroadcastTransactionTypes : TransactionTypes
    {
        public readonly TransactionType Information;

        public BroadcastTransactionTypes(DCType dcType) : base(dcType)
        {
            Information = new TransactionType("information", true, DCType, false);
        }
    }
}
