/*
 * Base description of a circulation type. It holds a name passed to AbstractTypeName and a logging
 * flag fixed at construction. It also holds a default cryptography type and a signature-encryption
 * flag, which subclasses may change through protected setters. GetTransactionType and
 * GetDocumentType each work in two steps. First a FieldsSelector is asked for a value of this
 * object matching a descendant-of-type condition, and the result is cast to TransactionTypes or
 * DocumentTypes. Then that set resolves the requested name itself.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class DCType : AbstractTypeName
    {
        public DCType(string name, bool isToBeLogged) : base(name)
        {
            // Subclasses wanting another default assign DefaultCryptographyType in their own
            // constructor, which runs after this one.
            defaultCryptographyType = CryptographyTypes.CryptoApi; // по умолчанию
            this.isToBeLogged = isToBeLogged;
            encryptingSignatures = true; // по умолчанию
        }

        #region Свойства

        public bool IsToBeLogged
        {
            get { return isToBeLogged; }
        }

        public CryptographyType DefaultCryptographyType
        {
            get { return defaultCryptographyType; }
            protected set { defaultCryptographyType = value; }
        }

        public bool EncryptingSignatures
        {
            get { return encryptingSignatures; }
            protected set { encryptingSignatures = value; }
        }

        #endregion

        #region Методы

        public TransactionType GetTransactionType(string transactionTypeName)
        {
            var fieldsSelector = new FieldsSelector();
            // If the selector yields null, calling GetTransactionType on it throws
            // NullReferenceException.
            return ((TransactionTypes)fieldsSelector.GetFieldValue(this, new SearchCondition_IsDescendantOfType(typeof(TransactionTypes)))).GetTransactionType(transactionTypeName);
        }

        public DocumentType GetDocumentType(string documentTypeName)
        {
            // Same two-step lookup as GetTransactionType, with the selection moved into
            // GetDocumentTypesField.
            return GetDocumentTypesField().GetDocumentType(documentTypeName);
        }

        #endregion

        #region Вспомогательные методы

        private DocumentTypes GetDocumentTypesField()
        {
            var fieldsSelector = new FieldsSelector();
            return (DocumentTypes)fieldsSelector.GetFieldValue(this, new SearchCondition_IsDescendantOfType(typeof(DocumentTypes)));
        }
        #endregion

        #region Поля

        private CryptographyType defaultCryptographyType;
        private bool encryptingSignatures;
        private bool isToBeLogged;

        #endregion
    }
}
