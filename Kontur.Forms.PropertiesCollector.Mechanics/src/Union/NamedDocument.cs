/*
 * Pairs a rules document with a name that Unitor writes into comments to mark where merged
 * elements came from.
 */
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Union
{
    public class NamedDocument
    {
        public NamedDocument(XDocument document, string name)
        {
            Document = document;
            Name = name;
        }

        public string Name { get; }

        public XDocument Document { get; }
    }
}
