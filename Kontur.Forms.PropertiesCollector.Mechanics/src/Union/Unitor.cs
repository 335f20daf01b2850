/*
 * Merges several rules documents into one. The first document supplies the root name and
 * attributes, with "math" as the fallback name. Top-level sections with the same name are combined
 * into a single section. Each section's children are added to that section in document order, each
 * with a comment naming its source document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Union
{
    internal static class Unitor
    {
        const string rootName = "math";

        public static XDocument Unit(IEnumerable<NamedDocument> documents)
        {
            XElement root = null;

            foreach (var document in documents)
            {
                if (root == null)
                {
                    // Only the first document decides the root, so the names and attributes of
                    // later roots are ignored.
                    root = new XElement(document.Document.Root?.Name ?? rootName);
                    root.Add(document.Document.Root?.Attributes());
                }

                foreach (var child in document.Document.Root?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    var childElement = root.Element(child.Name);
                    if (childElement == null)
                    {
                        childElement = new XElement(child.Name);
                        root.Add(childElement);
                    }

                    // For example, two documents that each have one element under a section named
                    // a produce a single a holding both elements.
                    foreach (var childNode in child.Elements().ToList())
                    {
                        childNode.AddFirst(new XComment($"from '{document.Name}'"));
                        childElement.Add(childNode);
                    }
                }
            }

            // Empty input, or input whose documents all have no root, produces a bare math
            // element.
            return new XDocument(root ?? new XElement(rootName));
        }
    }
}
