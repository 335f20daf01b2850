/*
 * Gives a childless var with a match attribute the generated name __var_ plus
 * FlashPath.Combine(match, select). It also declares a variable of that name in the first
 * variables block under root, creating the block if needed, unless that name is already declared.
 */
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class RawVarModifier : IModifier
    {
        public void Modify(XElement root, XElement varElement)
        {
            string match = varElement.Attribute("match").Value;
            string select = varElement.Attribute("select")?.Value;

            string variableName = "__var_" + FlashPath.Combine(match, select);

            // Adding a second attribute named name throws, so a var that already has one cannot
            // pass through here.
            varElement.Add(new XAttribute("name", variableName));

            var vars = root.Descendants().FirstOrDefault(x => x.Name.LocalName == "variables");
            if (vars == null)
            {
                vars = new XElement("variables");
                root.Add(vars);
            }

            var variableNames = vars.Elements().Select(x => x.Attribute("name")?.Value);
            if (variableNames.Any(x => x == variableName))
                return;

            // Every attribute except name is copied, so match and select also stay on the var
            // element itself.
            vars.Add(new XElement("variable", new XAttribute("name", variableName), varElement.Attributes().Where(x => x.Name.LocalName != "name")));
        }

        public bool IsSuitable(XElement element)
        {
            if (element.Name.LocalName == "var" 
                && element.Attribute("match") != null
                && !element.HasElements)
                return true;
            return false;
        }
    }
}
