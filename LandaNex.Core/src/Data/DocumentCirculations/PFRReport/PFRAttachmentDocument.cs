/*
 * Persisted attachment of a bunch whose content type is derived from the extension of its file
 * name at construction; the private constructor is only for NHibernate materialization.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRAttachmentDocument : AttachmentDocument, IPFRAttachmentDocument, IHasDecryptedContentSentSign
    {
        public PFRAttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [NotNull] string filename, DateTime creationTime)
            : base(dc, documentContent, ContentTypeConverter.GetContentTypeFromFilename(filename), creationTime, filename)
        {
        }

        [OnlyForNHibernate]
        private PFRAttachmentDocument()
        {
        }

        public bool HasDecryptedContentSent { get; set; }

        public override string UserType => DocumentType;

        /// <summary>
        /// Path.GetFileName drops any directory part, so a stored FileName that includes a path
        /// still shows only the bare name after the prefix.
        /// </summary>
        public override string Description => "Приложение: " + Path.GetFileName(FileName);

        public const string DocumentType = "Приложения к пачке";
    }
}
