/*
 * Base for attachment documents whose content type falls back to a guess from the file name when
 * no type was assigned. Construction and storage are left to the base class.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public abstract class AttachmentDocument : DocumentWithAssignedContentType, IAttachmentDocument
    {
        protected AttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime, [CanBeNull] string fileName = null)
            : base(dc, documentContent, contentType, creationTime, fileName)
        {
        }

        [OnlyForNHibernate]
        protected AttachmentDocument()
        {
        }

        /// <summary>
        /// Unknown means nothing was assigned, so the type is mapped from FileName by
        /// ContentTypeConverter; any other assigned type is returned unchanged.
        /// </summary>
        protected override ContentType GetContentType()
        {
            var assignedContentType = base.GetContentType();
            if(assignedContentType != ContentType.Unknown)
                return assignedContentType;
            return ContentTypeConverter.GetContentTypeFromFilename(FileName);
        }
    }
}
