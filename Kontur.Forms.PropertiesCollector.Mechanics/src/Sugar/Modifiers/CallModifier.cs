/*
 * Turns a childless call element into a var reference, appending _ResultVariable to its name
 * attribute and adding source="#self" when no source is given.
 */
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class CallModifier: IModifier
    {
        public void Modify(XElement root, XElement callElement)
        {
            callElement.Name = "var";
            callElement.Attribute("name").Value += "_ResultVariable";

            if (callElement.Attribute("source") == null)
                callElement.Add(new XAttribute("source", "#self"));
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "call" &&
                   !element.HasElements;
        }
    }
}
