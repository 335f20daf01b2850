/*
 * Defines the DCType named "QueryForExcerpt", passing true for isToBeLogged. It creates its
 * document-type and transaction-type sets and then replaces the default cryptography type.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.QueryForExcerpt
{
    public class QueryForExcerptDCType : DCType
    {
        public QueryForExcerptDCType() : base("QueryForExcerpt", true)
        {
            documentTypes = new QueryForExcerptDocumentTypes(this);
            transactionTypes = new QueryForExcerptTransactionTypes(this);
            // Runs after the DCType constructor, so it overwrites the default set there;
            // EncryptingSignatures keeps its default of true.
            DefaultCryptographyType = CryptographyTypes.Capicom;
        }

        #region Свойства

        public QueryForExcerptDocumentTypes DocumentTypes { get { return documentTypes; } }

        public QueryForExcerptTransactionTypes TransactionTypes { get { return transactionTypes; } }

        #endregion

        #region Поля

        private QueryForExcerptDocumentTypes documentTypes;
        private QueryForExcerptTransactionTypes transactionTypes;

        #endregion
    }
}
