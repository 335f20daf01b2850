using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    /// <summary>
    /// Rewrites "match": its first child is the regex, and its second child is the input it matches. Source
    /// "#success" yields the Success flag. Any other source names the group whose Value is read.
    /// </summary>
    internal class MatchModifier : IModifier
    {
        public void Modify(XElement root, XElement matchElement)
        {
            if (matchElement.Attribute("source") == null)
                throw new System.InvalidOperationException("У элемента 'match' должен быть атрибут 'source'");
            if (matchElement.Elements().Count() != 2)
                throw new System.InvalidOperationException("У элмента 'match' должно быть 2 ребёнка");

            string source = matchElement.Attribute("source").Value;

            var value = matchElement.Elements().ElementAt(0);
            var pattern = matchElement.Elements().ElementAt(1);
            var stringNull = ElementFactory.CreateStringNull();
            var xCall = ElementFactory.CreateCall("Match(string)", new[] {pattern}, value);
            var success = ElementFactory.CreateGet("Success", xCall);

            var valueByKey = ElementFactory.CreateGet("Value",
                                 ElementFactory.CreateCall("get_Item(string)",
                                     new[] {ElementFactory.CreateConst(source, "string")},
                                     ElementFactory.CreateGet("Groups", xCall))
                             );

            // The match runs only when the input (the second child) is not stringNull. The same input element is
            // used in two places, and attaching it where it already has a parent clones it.
            var conditionalMatch = new XElement("choose",
                new XElement("if", new XElement("not", new XElement("eq", pattern, stringNull))),
                new XElement("then", source == "#success" ? success : valueByKey));
            matchElement.ReplaceWith(conditionalMatch);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "match";
        }
    }
}
