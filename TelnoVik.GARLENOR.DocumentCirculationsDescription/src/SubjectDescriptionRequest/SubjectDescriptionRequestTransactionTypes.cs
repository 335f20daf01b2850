/*
 * Declares the request and response transaction types "subjectDescriptionRequest" and
 * "subjectDescriptionResponse", each built with the DCType stored by the base class.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest
{
    public class SubjectDescriptionRequestTransactionTypes : TransactionTypes
    {
        public SubjectDescriptionRequestTransactionTypes(DCType dcType) : base(dcType)
        {
            Request = new TransactionType("subjectDescriptionRequest", DCType);
            Response = new TransactionType("subjectDescriptionResponse", DCType);
        }

        public readonly TransactionType Request;
        public readonly TransactionType Response;
    }
}
