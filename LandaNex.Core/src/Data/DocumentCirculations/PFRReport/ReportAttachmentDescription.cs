/*
 * XML-serializable identifier and file name of one attachment, created by PFRReportInfo for each
 * attachment of a circulation; the empty constructor serves XmlSerializer.
 */
using System;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [XmlRoot("ReportAttachmentDescription")]
    public class ReportAttachmentDescription
    {
        [UsedImplicitly]
        public ReportAttachmentDescription()
        {
        }

        /// <summary>
        /// Copies only the Id and FileName of the document and throws on null; a null FileName
        /// produces no FileName element when serialized.
        /// </summary>
        public ReportAttachmentDescription([NotNull] IDocument attachmentDocument)
        {
            if (attachmentDocument == null)
                throw new ArgumentNullException("attachmentDocument");
            DocumentId = attachmentDocument.Id;
            FileName = attachmentDocument.FileName;
        }

        [UsedImplicitly]
        [XmlElement("DocumentId")]
        public Guid DocumentId { get; set; }

        [UsedImplicitly]
        [XmlElement("FileName")]
        public string FileName { get; set; }
    }
}
