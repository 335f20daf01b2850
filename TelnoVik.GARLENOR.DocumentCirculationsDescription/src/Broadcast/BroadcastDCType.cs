/*
 * Defines the DCType named "Broadcast", passing false as the isToBeLogged argument, and builds its
 * document-type and transaction-type sets with this instance as their owner.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
    public class BroadcastDCType : DCType
    {
        public BroadcastDCType() : base("Broadcast", false)
        {
            // DCType's GetDocumentType and GetTransactionType select values descending from
            // DocumentTypes and TransactionTypes, which these two fields hold.
            documentTypes = new BroadcastDocumentTypes(this);
            transactionTypes = new BroadcastTransactionTypes(this);
        }

        #region Свойства

        public BroadcastDocumentTypes DocumentTypes { get { return documentTypes; } }

        public BroadcastTransactionTypes TransactionTypes { get { return transactionTypes; } }

        #endregion

        #region Поля

        private BroadcastDocumentTypes documentTypes;
        private BroadcastTransactionTypes transactionTypes;

        #endregion
    }
}
