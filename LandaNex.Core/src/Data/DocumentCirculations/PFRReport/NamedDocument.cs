/*
 * XML element that pairs a document identifier with a file name, used as an item of the attachment
 * list in PFRReportProtocol; XmlSerializer uses the empty constructor and the property setters.
 */
using System;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class NamedDocument
    {
        public NamedDocument()
        {
        }

        public NamedDocument(Guid documentId, string fileName)
        {
            // The Guid is stored already converted by ToNumericString, so the serialized
            // identifier is that string form.
            this.documentId = documentId.ToNumericString();
            this.fileName = fileName;
        }

        [XmlElement("идентификаторДокумента")]
        public string DocumentId
        {
            get { return documentId; }
            set { documentId = value; }
        }

        [XmlElement("имяФайла")]
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private string documentId;
        private string fileName;
    }
}
