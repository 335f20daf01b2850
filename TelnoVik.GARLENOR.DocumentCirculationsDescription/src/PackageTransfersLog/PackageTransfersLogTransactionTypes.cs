/*
 * Defines the log request and log transaction types. The request uses the two-argument
 * constructor, while the log sets explicit true and false flags.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog
{
    public class PackageTransfersLogTransactionTypes : TransactionTypes
    {
        public readonly TransactionType LogRequest;
        public readonly TransactionType Log;

        public PackageTransfersLogTransactionTypes(DCType dcType)
            : base(dcType)
        {
            LogRequest = new TransactionType("logRequest", DCType);
            Log = new TransactionType("log", true, DCType, false);
        }
    }
}
