/*
 * Transaction catalogue holding a single "letter" transaction type, bound to the DCType set by the
 * base constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Letter
{
    public class LetterTransactionTypes : TransactionTypes
    {
        public LetterTransactionTypes(DCType dcType) : base(dcType)
        {
            this.Letter = new TransactionType("letter", this.DCType);
        }

        public readonly TransactionType Letter;
    }
}
