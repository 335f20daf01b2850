/*
 * Parses a leaf 'exists' element into an operation naming a variable, together with the selector
 * taken from the nearest enclosing element that has a 'match' attribute.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class ExistsOperationParser : BaseOperationParser
    {
        public ExistsOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("exists", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            if (element.HasElements)
                throw new InvalidOperationException("У элемента 'exists' не должно быть детей");
            // Only presence is checked, so an empty 'varName' is accepted.
            var varName = element.Attribute("varName")?.Value;
            if (varName == null)
                throw new InvalidOperationException("У элемента 'exists' должен быть атрибут 'varName'");
            // Ancestors are walked from the parent outward, so the closest 'match' wins; with no
            // such ancestor the selector becomes an empty string below.
            var selector = element.Ancestors()
                .FirstOrDefault(x => x.Attribute("match")?.Value != null)
                ?.Attribute("match")?.Value;
            return new ExistsOperation(varName, selector ?? "");
        }
    }
}
