/*
 * Wraps a forward-only XmlReader that validates against an XSD embedded in the assembly, and adds
 * name-based navigation helpers used by the document parser. The helpers check the current node
 * before reading, so calls can be chained without skipping the element the reader already sits on.
 * Schema validation errors are thrown as Ndfl2DocumentException from whichever read hits them, and
 * warnings are ignored.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Ndfl2ValidatingReader
    {
        public Ndfl2ValidatingReader(Stream source, string schemaName)
        {
            // schemaName is a manifest resource name, such as the 2006 short schema used by
            // Ndfl2Document2006.
            var schemaReader = new XmlTextReader(GetType().Assembly.GetManifestResourceStream(schemaName));
            XmlSchema schema = XmlSchema.Read(schemaReader, null);
            var settings = new XmlReaderSettings
                {
                    ValidationType = ValidationType.Schema,
                    ProhibitDtd = false,
                    XmlResolver = null
                };
            settings.ValidationEventHandler += XmlReaderValidationHandler;
            settings.Schemas.Add(schema);
            xmlValidatingReader = XmlReader.Create(source, settings);
        }

        public string Name { get { return xmlValidatingReader.Name; } }

        public bool IsEmpty { get { return xmlValidatingReader.IsEmptyElement; } }

        public string Value { get { return xmlValidatingReader.Value; } }

        public XmlNodeType NodeType { get { return xmlValidatingReader.NodeType; } }

        public bool EOF { get { return xmlValidatingReader.EOF; } }

        /// <summary>
        /// Counts start tags with the given name from the current position to the end of input.
        /// AdvanceReader also stops on end tags, hence the NodeType test. The Read that follows
        /// moves past the match so the next search does not stop on it again.
        /// </summary>
        public int CountRecords(string recordName)
        {
            int numberRecordsFound = 0;
            while (!xmlValidatingReader.EOF)
            {
                AdvanceReader(recordName);
                if (xmlValidatingReader.NodeType == XmlNodeType.Element)
                    numberRecordsFound++;
                xmlValidatingReader.Read();
            }
            return numberRecordsFound;
        }

        /// <summary>
        /// Returns the text of the first element with this name at or after the current node and
        /// leaves the reader after it. Returns null when the input ends first.
        /// </summary>
        public string ReadValue(string name)
        {
            do 
                if (xmlValidatingReader.Name == name)
                    return xmlValidatingReader.ReadElementString();
            while (xmlValidatingReader.Read());
            return null;
        }

        /// <summary>
        /// Works like ReadValue but returns null on reaching stopName, so an optional element is
        /// not searched for beyond its section.
        /// </summary>
        public string ReadValueUntil(string name, string stopName)
        {
            do
            {
                if (xmlValidatingReader.Name == name)
                    return xmlValidatingReader.ReadElementString();
                if (xmlValidatingReader.Name == stopName)
                    return null;
            } while (xmlValidatingReader.Read());
            return null;
        }

        /// <summary>
        /// Stops on the current node if it already has the name, so two calls in a row without Read
        /// stay on the same node. At the end of input it returns with EOF set.
        /// </summary>
        public void AdvanceReader(string name)
        {
            do
                if (xmlValidatingReader.Name == name)
                    return;
            while (xmlValidatingReader.Read());
        }

        public bool Read()
        {
                return xmlValidatingReader.Read();
        }

        public string GetAttribute(string attributeName)
        {
            return xmlValidatingReader.GetAttribute(attributeName);
        }

        private void XmlReaderValidationHandler(object sender, ValidationEventArgs e)
        {
            // Throwing here aborts the Read in progress, so parsing stops at the first validation
            // error.
            if (e.Severity == XmlSeverityType.Error)
                throw new Ndfl2DocumentException(string.Format("Синтаксическая ошибка в строке {0}, позиции {1}. ({2})",
                                                                e.Exception.LineNumber,
                                                                e.Exception.LinePosition,
                                                                e.Message),
                                                  e.Exception);
        }

        private readonly XmlReader xmlValidatingReader;
    }
}
