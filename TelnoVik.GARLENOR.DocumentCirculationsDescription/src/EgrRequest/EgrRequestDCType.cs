/*
 * Describes the EgrRequest circulation. It registers the name with a true flag, builds its
 * document and transaction type sets pointing back to itself, and sets CryptoApi as its default
 * cryptography.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.EgrRequest
{
    public class EgrRequestDCType : DCType
    {
        public EgrRequestDCType()
            : base("EgrRequest", true)
        {
            documentTypes = new EgrRequestDocumentTypes(this);
            transactionTypes = new EgrRequestTransactionTypes(this);
            // This assignment replaces whatever DefaultCryptographyType held after the base
            // constructor ran.
            DefaultCryptographyType = CryptographyTypes.CryptoApi;
        }

        public EgrRequestDocumentTypes DocumentTypes
        {
            get { return documentTypes; }
        }

        public EgrRequestTransactionTypes TransactionTypes
        {
            get { return transactionTypes; }
        }

        private EgrRequestDocumentTypes documentTypes;
        private EgrRequestTransactionTypes transactionTypes;
    }
}
