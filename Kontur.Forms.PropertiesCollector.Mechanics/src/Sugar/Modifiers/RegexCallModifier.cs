/*
 * Replaces a regexCall definition, which has a pattern attribute and one input child, with a
 * variable MatchResult_<name>. The variable holds a Match(string) call on a regex built from that
 * pattern, run only when the input is not stringNull. Each call element with the same name is then
 * rewritten to read the result: Success for source "#success", otherwise the Value of the group
 * named by the source. For example, name "inn" gives MatchResult_inn, and a use with source "num"
 * reads Groups["num"].Value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class RegexCallModifier : IModifier
    {
        public void Modify(XElement root, XElement regexCallElement)
        {
            string regexCallName = regexCallElement.Attribute("name").Value;
            string pattern = regexCallElement.Attribute("pattern").Value;

            XElement regex = new XElement("regex", new XAttribute("pattern", pattern));

            // Single throws unless the definition has exactly one child element.
            XElement value = regexCallElement.Elements().Single();
            XElement stringNull = ElementFactory.CreateStringNull();
            // The child still belongs to regexCallElement, so both the eq operand and this
            // parameter receive copies of it.
            XElement xCall = ElementFactory.CreateCall("Match(string)", new[] { regexCallElement.Elements().Single() }, regex);
            XElement conditionalMatch = new XElement("choose",
                new XElement("if", new XElement("not", new XElement("eq", value, stringNull))),
                new XElement("then", xCall));

            string callResultVariable = $"MatchResult_{regexCallName}";
            ElementFactory.AddVariable(root, callResultVariable, conditionalMatch);

            regexCallElement.Remove();

            // The search runs after the definition is removed; call elements without a name never
            // match.
            List<XElement> uses = root.Descendants().Where(x => x.Name.LocalName == "call").Where(x => x.Attribute("name")?.Value == regexCallName).ToList();
            // One var element is reused. After its first attachment it has a parent, so each later
            // attachment is a copy.
            var variable = new XElement("var", new XAttribute("name", callResultVariable));
            foreach (var use in uses)
            {
                // A use without a source attribute makes this line throw.
                string key = use.Attribute("source").Value;

                if (key == "#success")
                {
                    XElement success = ElementFactory.CreateGet("Success", variable);
                    use.ReplaceWith(success);
                }
                else
                {
                    XElement valueByKey = ElementFactory.CreateGet("Value",
                        ElementFactory.CreateCall("get_Item(string)",
                            new[] {ElementFactory.CreateConst(key, "string")},
                            ElementFactory.CreateGet("Groups", variable))
                    );
                    use.ReplaceWith(valueByKey);
                }
            }
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "regexCall" && element.HasElements;
        }
    }
}
