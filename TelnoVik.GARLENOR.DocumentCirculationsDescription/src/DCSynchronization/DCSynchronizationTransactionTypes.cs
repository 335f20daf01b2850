/*
 * Declares the single "dcSynchronization" transaction type. It is built with the flags true and
 * false and with the DCType stored by the TransactionTypes base constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.DCSynchronization
{
    public class DCSynchronizationTransactionTypes : TransactionTypes
    {
        public DCSynchronizationTransactionTypes(DCType dcType) : base(dcType)
        {
            DCSynchronization = new TransactionType("dcSynchronization", true, DCType, false);
        }

        public readonly TransactionType DCSynchronization;
    }
}
