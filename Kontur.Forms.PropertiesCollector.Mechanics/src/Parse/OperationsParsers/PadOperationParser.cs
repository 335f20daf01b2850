/*
 * Builds a PadOperation from an element with three named wrapper children, totalWidth, paddingChar
 * and target, each holding one operation element that the factory parses. The optional kind
 * attribute picks the padding side, and the value type passed along is always String.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class PadOperationParser : BaseOperationParser
    {
        public PadOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("pad", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Wrappers are found by local name only, so their order among the children does not
            // matter and namespaces are ignored.
            XElement totalWidthElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "totalWidth");
            XElement paddingCharElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "paddingChar");
            XElement targetElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "target");
            // Requiring exactly three children and all three names rejects extra children;
            // duplicate names also fail, because one required name is then missing.
            if (element.Elements().Count() != 3 || totalWidthElement == null || paddingCharElement == null ||
                targetElement == null)
                throw new InvalidOperationException(
                    "Элемент 'pad' должен иметь 3-х детей: 'totalWidth', 'paddingChar' и 'target'");
            // Each wrapper must contain one operation element, which keeps the Single calls below
            // from throwing.
            if (totalWidthElement.Elements().Count() != 1 || paddingCharElement.Elements().Count() != 1 ||
                targetElement.Elements().Count() != 1)
                throw new InvalidOperationException(
                    "Все дети элемента 'pad' должны иметь одного ребенка");
            // Only the exact value "right" selects right padding; a missing attribute or any other
            // value, including "Right", gives left.
            string kind = element.Attribute("kind")?.Value;
            return new PadOperation(
                operationFactory.Create(totalWidthElement.Elements().Single()),
                operationFactory.Create(paddingCharElement.Elements().Single()),
                operationFactory.Create(targetElement.Elements().Single()),
                Dto.Auxiliary.ValueType.String,
                kind == "right" ? PadOperationKind.Right : PadOperationKind.Left);
        }
    }
}
