/*
 * Pairs a document's identifier and type with its size as an int, all fixed at construction. No
 * unit is set here, and zero or negative sizes are stored as given.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.DocumentsSize
{
    public class DocumentSize
    {
        public DocumentSize(Guid documentId, DocumentType documentType, int size)
        {
            this.documentId = documentId;
            this.documentType = documentType;
            this.size = size;
        }

        public Guid DocumentId { get { return documentId; } }
        public DocumentType DocumentType { get { return documentType; } }
        public int Size { get { return size; } }

        private DocumentSize()
        {
        }

        private Guid documentId;
        private DocumentType documentType;
        private int size;
    }
}
