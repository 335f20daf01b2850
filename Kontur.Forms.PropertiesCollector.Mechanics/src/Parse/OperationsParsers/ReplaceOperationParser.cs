/*
 * Builds a ReplaceOperation from an element whose three children are wrappers named target,
 * oldValue and newValue. Each wrapper holds exactly one operation element, which the factory
 * parses.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class ReplaceOperationParser : BaseOperationParser
    {
        public ReplaceOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("replace", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Lookups go by local name, so the wrappers may appear in any order.
            XElement targetElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "target");
            XElement oldValueElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "oldValue");
            XElement newValueElement = element.Elements()
                .FirstOrDefault(el => el.Name.LocalName == "newValue");
            // The count check plus the three null checks reject both missing wrappers and extra
            // children of any name.
            if (element.Elements().Count() != 3 || oldValueElement == null || newValueElement == null ||
                targetElement == null)
                throw new InvalidOperationException(
                    "Элемент 'replace' должен иметь 3-х детей: 'target', 'oldValue' и 'newValue'");
            // Each wrapper must hold one operation element; an empty wrapper, or several
            // operations inside one, fails here.
            if (oldValueElement.Elements().Count() != 1 || newValueElement.Elements().Count() != 1 ||
                targetElement.Elements().Count() != 1)
                throw new InvalidOperationException(
                    "Все дети элемента 'replace' должны иметь одного ребенка");
            // Constructor arguments are always passed as target, old value, new value, whatever
            // their order in the XML.
            return new ReplaceOperation(
                operationFactory.Create(targetElement.Elements().Single()),
                operationFactory.Create(oldValueElement.Elements().Single()),
                operationFactory.Create(newValueElement.Elements().Single()));
        }
    }
}
