/*
 * Attachment of a protocol document that keeps a reference to its parent document and derives a
 * file name from that parent when none is stored. All instances share one info provider.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolAppendixDocument : AttachmentDocument, IPFRReportProtocolAppendixDocument,
                                                     IHasDecryptedContentSentSign
    {
        private static readonly PFRReportProtocolAppendixInfoProvider infoProvider = new PFRReportProtocolAppendixInfoProvider();

        public PFRReportProtocolAppendixDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime, IDocument parentDocument, string filename)
            : base(pfrReportDC, documentContent, contentType, creationTime, filename)
        {
            ParentDocument = parentDocument;
        }

        public bool HasDecryptedContentSent { get; set; }

        public override string UserType => DocumentType;

        public override string Description => "Приложение: " + (FileName ?? string.Empty);

        /// <summary>
        /// The name is chosen in this order: the base name if there is one, then a name from the
        /// provider when the parent is a BPI protocol, then the parent's UserType, or a fixed
        /// fallback word when there is no parent, joined to the extension of the assigned content
        /// type.
        /// </summary>
        protected override string GetSpecificFileName()
        {
            var fileName = base.GetSpecificFileName();
            if (fileName != null)
                return fileName;

            var bpiDocument = ParentDocument as IPFRReportBPIProtocolDocument;
            if (bpiDocument != null)
                return infoProvider.GetFilenameSafely(Id, bpiDocument, GetAssignedContentType());

            // When the content type has no known extension, txt is used; a parent with UserType
            // Protocol and such content gives Protocol.txt.
            var extension = ContentTypeConverter.FindExtension(GetAssignedContentType()) ?? "txt";
            return (ParentDocument == null ? "Безымянное" : ParentDocument.UserType) + "." + extension;
        }

        [OnlyForNHibernate]
        protected PFRReportProtocolAppendixDocument()
        {
        }

        public const string DocumentType = "Приложения к протоколу";
    }
}
