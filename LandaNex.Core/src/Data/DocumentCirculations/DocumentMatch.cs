/*
 * Picks documents from a set: those of one exact runtime type, optionally only those whose parent
 * has another exact runtime type, and only when the caller's display region overlaps the
 * configured one. Instances compare by these three values, so equal configurations are
 * interchangeable as keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentMatch : IDocumentMatch
    {
        public DocumentMatch([NotNull] Type documentType, [CanBeNull] Type parentDocumentType = null, DocumentDisplayRegion documentDisplayRegion = DocumentDisplayRegion.All)
        {
            if(documentType == null)
                throw new ArgumentNullException("documentType");
            this.documentType = documentType;
            this.parentDocumentType = parentDocumentType;
            this.documentDisplayRegion = documentDisplayRegion;
        }

        public IList<IDocument> FindDocuments(IDocument[] documents, IDocument[] documentsAdditional = null, DocumentDisplayRegion displayRegion = DocumentDisplayRegion.All)
        {
            // Regions are treated as bit flags. When the requested region shares no set bit with
            // the configured one, an empty list comes back without looking at the documents.
            if((documentDisplayRegion & displayRegion) == 0)
                return new List<IDocument>();

            // The comparison uses the exact runtime type, so subclasses of documentType are not
            // matched.
            var descriptions = documents.Where(document => document.GetType() == documentType);
            if(documentsAdditional != null)
                descriptions = descriptions.Union(documentsAdditional);
            if(parentDocumentType == null)
                return descriptions.ToList();
            // The parent filter applies to both the type-matched and the additional documents, and
            // a document with no parent is dropped.
            return descriptions.Where(doc =>
                                          {
                                              var parentDocument = doc.ParentDocument;
                                              return parentDocument != null && parentDocumentType == parentDocument.GetType();
                                          }).ToList();
        }

        public static DocumentMatch Create<TDocument, TParentDocument>(DocumentDisplayRegion documentDisplayRegion = DocumentDisplayRegion.All) where TDocument : IDocument where TParentDocument : IDocument
        {
            return new DocumentMatch(typeof(TDocument), typeof(TParentDocument), documentDisplayRegion);
        }

        public static DocumentMatch Create<TDocument>(DocumentDisplayRegion documentDisplayRegion = DocumentDisplayRegion.All) where TDocument : IDocument
        {
            return new DocumentMatch(typeof(TDocument), null, documentDisplayRegion);
        }

        public bool Equals(DocumentMatch other)
        {
            if(ReferenceEquals(null, other))
                return false;
            if(ReferenceEquals(this, other))
                return true;
            return Equals(other.documentType, documentType) && Equals(other.parentDocumentType, parentDocumentType) && Equals(other.documentDisplayRegion, documentDisplayRegion);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // The exact type check means an instance of a subclass never equals a DocumentMatch.
            if(obj.GetType() != typeof(DocumentMatch))
                return false;
            return Equals((DocumentMatch)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes all three fields that Equals compares, so equal matches get equal hash
                // codes. A null parent type contributes 0.
                return ((documentType != null ? documentType.GetHashCode() : 0) * 397) ^ (documentDisplayRegion.GetHashCode() * 397) ^ (parentDocumentType != null ? parentDocumentType.GetHashCode() : 0);
            }
        }

        private readonly Type documentType;
        [CanBeNull]
        private readonly Type parentDocumentType;
        private readonly DocumentDisplayRegion documentDisplayRegion;
    }
}
