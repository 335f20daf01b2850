/*
 * Declares the single "packageRequest" transaction type, built with the DCType stored by the
 * TransactionTypes base constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageRequest
{
    public class PackageRequestTransactionTypes : TransactionTypes
    {
        public PackageRequestTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("packageRequest", DCType);
        }

        public readonly TransactionType Request;
    }
}
