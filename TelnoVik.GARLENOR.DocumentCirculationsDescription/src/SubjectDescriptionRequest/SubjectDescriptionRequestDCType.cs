/*
 * Defines the subjectDescription circulation type and creates its transaction and document type
 * sets, handing itself to each constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest
{
    public class SubjectDescriptionRequestDCType : DCType
    {
        public SubjectDescriptionRequestDCType() : base("subjectDescription", false)
        {
            // The transaction types are built first, so during that constructor this object's
            // DocumentTypes is still null.
            transactionTypes = new SubjectDescriptionRequestTransactionTypes(this);
            documentTypes = new SubjectDescriptionRequestDocumentTypes(this);
        }

        public SubjectDescriptionRequestTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        public SubjectDescriptionRequestDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        private SubjectDescriptionRequestTransactionTypes transactionTypes;
        private SubjectDescriptionRequestDocumentTypes documentTypes;
    }
}
