/*
 * Defines the DCType named "SentReports", passing false for isToBeLogged, and creates its
 * document-type and transaction-type sets with this instance as owner.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
    public class SentReportsDCType : DCType
    {
        public SentReportsDCType() : base("SentReports", false)
        {
            // The default cryptography type and the signature-encryption flag stay as the DCType
            // constructor set them.
            documentTypes = new SentReportsDocumentTypes(this);
            transactionTypes = new SentReportsTransactionTypes(this);
        }

        #region Свойства

        public SentReportsDocumentTypes DocumentTypes { get { return documentTypes; } }

        public SentReportsTransactionTypes TransactionTypes { get { return transactionTypes; } }

        #endregion

        #region Поля

        private SentReportsDocumentTypes documentTypes;
        private SentReportsTransactionTypes transactionTypes;

        #endregion
    }
}
