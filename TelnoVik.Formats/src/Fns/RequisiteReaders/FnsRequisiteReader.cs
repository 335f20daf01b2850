/*
 * Picks a requisite reader for a document by probing its content. XML goes to an XML reader;
 * anything else is decoded with code page 866 and read as colon-separated text lines. Read only
 * forwards to the chosen reader. The overloads taking classification trash and gfv use
 * XmlRequisiteReaderV2 for XML but ignore those arguments for text.
 */
using System.IO;
using System.Text;
using System.Xml;
using Kontur.FormsClassification.Trash;

namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    public class FnsRequisiteReader : IRequisitesReader
    {
        private readonly IRequisitesReader reader;

        public FnsRequisiteReader(Stream content)
        {
            if(IsXml(content))
            {
                // With XmlResolver set to null, no external entities or DTDs are fetched during
                // parsing.
                XmlReader xmlReader = new XmlTextReader(content) {XmlResolver = null};
                reader = new XmlRequisiteReader(xmlReader);
            }
            else
            {
                TextReader textReader = new StreamReader(content, Encoding.GetEncoding(866));
                reader = new TextRequisiteReader(textReader);
            }
        }

        public FnsRequisiteReader(Stream content, IClassificationTrash classificationTrash, int gfv)
        {
            if(IsXml(content))
            {
                XmlReader xmlReader = new XmlTextReader(content) {XmlResolver = null};
                reader = new XmlRequisiteReaderV2(xmlReader, classificationTrash, gfv);
            }
            else
            {
                TextReader textReader = new StreamReader(content, Encoding.GetEncoding(866));
                reader = new TextRequisiteReader(textReader);
            }
        }

        public FnsRequisiteReader(XmlReader xmlReader)
        {
            reader = new XmlRequisiteReader(xmlReader);
        }

        public FnsRequisiteReader(XmlReader xmlReader, IClassificationTrash classificationTrash, int gfv)
        {
            reader = new XmlRequisiteReaderV2(xmlReader, classificationTrash, gfv);
        }

        public string Read(string name)
        {
            return reader.Read(name);
        }

        /// <summary>
        /// Only the first node is read, and an XmlException there means the content is treated as
        /// text. The finally block rewinds content for the real reader, so the stream must support
        /// seeking.
        /// </summary>
        private bool IsXml(Stream content)
        {
            try
            {
                XmlReader xmlReader = new XmlTextReader(content) {XmlResolver = null};
                xmlReader.Read();
                return true;
            }
            catch(XmlException)
            {
                return false;
            }
            finally
            {
                content.Seek(0, SeekOrigin.Begin);
            }
        }
    }
}
