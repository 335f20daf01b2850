/*
 * Names a document kind inside one circulation type and carries its default content type, an open
 * flag and a show flag that starts true and that derived types can change.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class DocumentType : AbstractTypeName
    {
        public DocumentType(DCType dcType, string name, DocumentContentType defaultContentType, bool isOpen)
            : base(name)
        {
            this.dcType = dcType;
            this.defaultContentType = defaultContentType;
            this.isOpen = isOpen;
            isToBeShown = true;
        }

        public DCType DCType
        {
            get { return dcType; }
        }

        public DocumentContentType DefaultContentType
        {
            get { return defaultContentType; }
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public bool IsToBeShown
        {
            get { return isToBeShown; }
            protected set { isToBeShown = value; }
        }

        /// <summary>
        /// Equal only when the base name comparison passes and the circulation types are equal;
        /// content type and both flags are ignored, so "request" in two circulation types gives two
        /// unequal values. A null circulation type throws here.
        /// </summary>
        public override bool Equals(object obj)
        {
            DocumentType documentType = obj as DocumentType;
            if (documentType == null)
                return false;
            if (!base.Equals(documentType))
                return false;
            return dcType.Equals(documentType.dcType);
        }

        public override int GetHashCode()
        {
            // Combines the same two parts Equals compares, so equal values hash alike; in the
            // default unchecked context the multiply wraps on overflow.
            return 29*base.GetHashCode() + dcType.GetHashCode();
        }

        private DCType dcType;
        private DocumentContentType defaultContentType;
        private bool isOpen;
        private bool isToBeShown;
    }
}
