/*
 * Defines the DCType named "BankMessage", passing true as the isToBeLogged argument, and builds
 * its document-type and transaction-type sets with this instance as their owner.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.BankMessage
{
    public class BankMessageDCType : DCType
    {
        public BankMessageDCType() : base("BankMessage", true)
        {
            // Both sets are created after the DCType constructor has run, so the owner handed to
            // them already has its defaults set.
            documentTypes = new BankMessageDocumentTypes(this);
            transactionTypes = new BankMessageTransactionTypes(this);
        }

        #region Свойства

        public BankMessageDocumentTypes DocumentTypes { get { return documentTypes; } }

        public BankMessageTransactionTypes TransactionTypes { get { return transactionTypes; } }

        #endregion

        #region Поля

        private BankMessageDocumentTypes documentTypes;
        private BankMessageTransactionTypes transactionTypes;

        #endregion
    }
}
