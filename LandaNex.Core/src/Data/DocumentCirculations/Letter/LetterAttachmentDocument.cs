/*
 * Attachment document of a letter circulation. Its content type is worked out from the file name
 * when it is created, its parent is the circulation's letter document, and it carries a flag for
 * whether its decrypted content has been sent.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterAttachmentDocument : AttachmentDocument, IHasDecryptedContentSentSign
    {
        public const string DocumentType = "Приложения к письму";

        /// <summary>
        /// Uses the extension-based mapping, so "scan.PDF" gets Pdf and "notes.txt" gets Plain1251.
        /// </summary>
        public LetterAttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [NotNull] string filename, DateTime creationTime)
            : this(dc, documentContent, filename, ContentTypeConverter.GetContentTypeFromFilename, creationTime)
        {
        }

        /// <summary>
        /// The detector is called with the file name before the constructor body runs, and its
        /// result becomes the document's content type.
        /// </summary>
        public LetterAttachmentDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [NotNull] string filename, [NotNull] Func<string, ContentType> contentTypeDetector, DateTime creationTime)
            : base(dc, documentContent, contentTypeDetector(filename), creationTime, filename)
        {
            if(contentTypeDetector == null)
                throw new ArgumentNullException("contentTypeDetector");
        }

        [OnlyForNHibernate]
        private LetterAttachmentDocument()
        {
        }

        public override IDocument ParentDocument
        {
            // Looked up through the circulation on each read rather than stored, so it returns
            // whatever LetterDocument the circulation holds at that moment.
            get { return DC.FindDocument<LetterDocument>(); }
        }

        public override string UserType
        {
            get { return DocumentType; }
        }

        public override string Description
        {
            // Path.GetFileName drops any directory part of the stored name, so only the bare file
            // name follows the prefix.
            get { return "Вложение: " + Path.GetFileName(FileName); }
        }

        public bool HasDecryptedContentSent
        {
            get;
            set;
        }
    }
}
