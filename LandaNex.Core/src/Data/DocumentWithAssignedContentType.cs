/*
 * Implements a document whose content type is fixed when it is built or set later through
 * AssignContentType, instead of being detected from its content. GetContentType simply returns the
 * stored value, which Document's ContentType getter reads and caches the first time it sees
 * Unknown. A later AssignContentType changes only this field, not a value Document has already
 * cached.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Obsolete("Выпилить класс, который создает такую кривую логику. Из-за него правильный ContentType может не лечь в базу, так как хибернейт берет это поле, а не из Document")]
    public abstract class DocumentWithAssignedContentType : Document
    {
        private ContentType contentType;

        protected DocumentWithAssignedContentType([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime, [CanBeNull] string fileName = null)
            : base(dc, documentContent, creationTime, fileName)
        {
            this.contentType = contentType;
        }

        /// <summary>
        /// Leaves contentType at its default value; used for instances created without the content
        /// constructor.
        /// </summary>
        protected DocumentWithAssignedContentType()
        {
        }

        protected override ContentType GetContentType()
        {
            return contentType;
        }

        protected ContentType GetAssignedContentType()
        {
            return contentType;
        }

        protected void AssignContentType(ContentType contentType)
        {
            this.contentType = contentType;
        }
    }
}
