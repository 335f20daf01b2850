/*
 * Lifts the source attribute, and an optional type attribute, off any non-get element into a new
 * get wrapper around it, so <x source="S"/> becomes <get source="S"><x/></get>.
 */
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class GetModifier: IModifier
    {
        public void Modify(XElement root, XElement element)
        {
            XAttribute sourceAttr = element.Attribute("source");
            string source = sourceAttr.Value;
            sourceAttr.Remove();

            var newElement = new XElement("get", new XAttribute("source", source));

            XAttribute type = element.Attribute("type");
            if (type != null)
            {
                newElement.Add(new XAttribute("type", type.Value));
                type.Remove();
            }
            // The element still has its parent here, so Add stores a copy. Source and type were
            // already removed, so the copy lacks them, and ReplaceWith then swaps the original
            // out.
            newElement.Add(element);
            element.ReplaceWith(newElement);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName != "get" && element.Attribute("source") != null;
        }
    }
}
