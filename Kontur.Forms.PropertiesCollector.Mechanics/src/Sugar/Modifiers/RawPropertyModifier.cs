/*
 * Turns a childless property with a match attribute into one that reads a shared variable. It
 * appends a var child named __property_ plus FlashPath.Combine(match, select), and ensures a
 * variable of that name exists carrying the property's other attributes. Then it drops match and
 * select from the property.
 */
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class RawPropertyModifier : IModifier
    {
        public void Modify(XElement root, XElement propertyElement)
        {
            XAttribute matchAttr = propertyElement.Attribute("match");
            XAttribute selectAttr = propertyElement.Attribute("select");

            // This must run before the removals below, because the declared variable copies the
            // property's attributes, including match and select.
            DefineRawVariableIfNonexistence(root, propertyElement, matchAttr, selectAttr);

            matchAttr.Remove();
            selectAttr?.Remove();
        }

        public bool IsSuitable(XElement element)
        {
            // The appended var child makes HasElements true, so an already rewritten property no
            // longer qualifies.
            return element.Name.LocalName == "property"
                && element.Attribute("match") != null
                && !element.HasElements;
        }

        private static void DefineRawVariableIfNonexistence(XElement root, XElement propertyElement, XAttribute matchAttr, XAttribute selectAttr)
        {
            string match = matchAttr.Value;
            string select = selectAttr?.Value;

            string variableName = "__property_" + FlashPath.Combine(match, select);

            propertyElement.Add(new XElement("var", new XAttribute("name", variableName)));

            // The first variables element anywhere under root is reused; if there is none, one is
            // appended to root.
            var vars = root.Descendants().FirstOrDefault(x => x.Name.LocalName == "variables");
            if (vars == null)
            {
                vars = new XElement("variables");
                root.Add(vars);
            }

            var variableNames = vars.Elements().Select(x => x.Attribute("name")?.Value);
            // Properties with the same match and select share one variable; the first declaration
            // is kept and later ones add only their var child.
            if (variableNames.Any(x => x == variableName))
                return;

            vars.Add(new XElement("variable", new XAttribute("name", variableName), propertyElement.Attributes().Where(x => x.Name.LocalName != "name")));
        }
    }
}
