/*
 * Names one kind of transaction within a circulation type and carries two flags: whether its
 * documents are compressed when sent and whether it is logged. Identity rests on the two names
 * only.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class TransactionType : AbstractTypeName
    {
        /// <summary>
        /// Shortcut for a transaction type that is not compressed and is logged.
        /// </summary>
        public TransactionType(string name, DCType dcType) : this(name, false, dcType, true)
        {
        }

        public TransactionType(string name, bool documentsHaveToBeCompressedWhenTransmitting, DCType dcType, bool isToBeLogged) : base(name)
        {
            this.documentsHaveToBeCompressedWhenTransmitting = documentsHaveToBeCompressedWhenTransmitting;
            this.dcType = dcType;
            this.isToBeLogged = isToBeLogged;
        }

        public bool DocumentsHaveToBeCompressedWhenTransmitting
        {
            get { return documentsHaveToBeCompressedWhenTransmitting; }
        }

        public bool IsToBeLogged
        {
            get { return isToBeLogged; }
        }

        public DCType DCType
        {
            get { return dcType; }
        }

        public override bool Equals(object obj)
        {
            TransactionType transactionType = obj as TransactionType;
            if (transactionType == null)
                return false;
            // Compares the circulation type by Name, not by DCType.Equals, and ignores both flags;
            // two instances named "request" in circulation types of the same name are equal even
            // with different flags, and a null dcType throws.
            return Name == transactionType.Name && dcType.Name == transactionType.dcType.Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode()*29 + dcType.Name.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("транзакция '{0}' документооборота '{1}'", Name, dcType.Name);
        }

        private bool documentsHaveToBeCompressedWhenTransmitting;
        private DCType dcType;
        private bool isToBeLogged;
    }
}
