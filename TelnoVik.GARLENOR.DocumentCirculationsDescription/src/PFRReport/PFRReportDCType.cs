/*
 * Describes the PFRReport circulation. It registers the name with a true flag, builds its document
 * and transaction type sets pointing back to itself, and turns EncryptingSignatures off.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PFRReport
{
    public class PfrReportDCType : DCType
    {
        public PfrReportDCType()
            : base("PFRReport", true)
        {
            documentTypes = new PFRReportDocumentTypes(this);
            transactionTypes = new PFRReportTransactionTypes(this);
            // This replaces whatever value EncryptingSignatures held after the base constructor
            // ran.
            EncryptingSignatures = false;
        }

        public PFRReportDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        public PFRReportTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        private PFRReportDocumentTypes documentTypes;
        private PFRReportTransactionTypes transactionTypes;
    }
}
