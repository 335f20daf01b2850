/*
 * Builds a SubstringOperation from three named wrapper children, start, len and target. Each
 * wrapper holds one operation element, which the factory parses into the matching operand.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class SubstringOperationParser : BaseOperationParser
    {
        public SubstringOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("substring", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Wrappers are located by local name, so they may come in any order in the XML.
            XElement startElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "start");
            XElement lenElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "len");
            XElement targetElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "target");
            // Exactly three children carrying all three names are required; an extra or duplicated
            // wrapper makes this check fail.
            if (element.Elements().Count() != 3 || startElement == null || lenElement == null ||
                targetElement == null)
                throw new InvalidOperationException(
                    "Элемент 'substring' должен иметь 3-х детей: 'start', 'len' и 'target'");
            // Each wrapper must contain a single operation element, which keeps the Single calls
            // below from throwing.
            if (startElement.Elements().Count() != 1 || lenElement.Elements().Count() != 1 ||
                targetElement.Elements().Count() != 1)
                throw new InvalidOperationException(
                    "Все дети элемента 'substring' должны иметь одного ребенка");
            // Arguments are passed as start, length, target regardless of their document order.
            return new SubstringOperation(
                operationFactory.Create(startElement.Elements().Single()),
                operationFactory.Create(lenElement.Elements().Single()),
                operationFactory.Create(targetElement.Elements().Single()));
        }
    }
}
