/*
 * Turns a childless regex element into a RegexOperation holding its pattern attribute. The
 * creation method and the name check are also static, so they can be called without an instance or
 * a factory.
 */
using System;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class RegexOperationParser : BaseOperationParser
    {
        public RegexOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("regex", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            return CreateRegexOperation(element);
        }

        public static RegexOperation CreateRegexOperation(XElement element)
        {
            // A regex element is a leaf: any child element is an error, and this is checked before
            // the pattern is read.
            if (element.HasElements)
                throw new InvalidOperationException("У элемента `regex` не должно быть детей");
            string pattern = element.Attribute("pattern")?.Value;
            if (pattern == null)
                throw new InvalidOperationException("У элемента `regex` должен быть атрибут `pattern`");
            return new RegexOperation(pattern);
        }

        /// <summary>
        /// Matches on local name only, so a namespaced regex element also qualifies.
        /// </summary>
        public static bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "regex";
        }
    }
}
