using System;
using System.IO;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Reads a pension fund document from its XML. Only the EDPFR layout (root ЭДПФР) has a reader;
    /// any other content gives FormatException.
    /// </summary>
    public class PfrDocumentFactory
    {
        private readonly XmlDocument document;

        public PfrDocumentFactory(Stream content)
        {
            document = new XmlDocument {XmlResolver = null};
            try
            {
                document.Load(content);
            }
            catch (XmlException exception)
            {
                throw new FormatException("Документ ПФР не является корректным XML: " + exception.Message, exception);
            }
        }

        public PFRDocument GetPfrDocument()
        {
            if (document.DocumentElement == null || document.DocumentElement.LocalName != "ЭДПФР")
                throw new FormatException("Документ ПФР не соответствует формату ЭДПФР");
            var reader = new EdPfrReader(document, new XPath(), new XmlNamespaceManager(document.NameTable));
            return new EDPFRDocument(reader.ReadEdPfrData(), reader.ReadCommonData());
        }
    }
}
