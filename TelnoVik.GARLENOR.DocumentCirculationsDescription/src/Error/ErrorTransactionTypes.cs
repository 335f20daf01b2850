/*
 * Declares the single "error" transaction type, built with the two-argument TransactionType
 * constructor and the DCType stored by the base class.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Error
{
    public class ErrorTransactionTypes : TransactionTypes
    {
        public ErrorTransactionTypes(DCType dcType) : base(dcType)
        {
            Error = new TransactionType("error", DCType);
        }

        public readonly TransactionType Error;
    }
}
