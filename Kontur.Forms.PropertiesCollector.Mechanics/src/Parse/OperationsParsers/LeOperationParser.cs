/*
 * Builds a LeOperation from an XML element that must have exactly two child elements. Each child
 * goes through the shared operation factory, so an operand may be any nested operation the factory
 * can parse.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class LeOperationParser : BaseOperationParser
    {
        public LeOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("le", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Any count other than two, including zero, is rejected before the children are read.
            if (element.Elements().Count() != 2)
                throw new InvalidOperationException("У элемента 'le' должно быть 2 ребенка");
            var lessThanOrEqualEvaluands = element.Elements().ToArray();
            var leftOperand = lessThanOrEqualEvaluands.First();
            var rightOperand = lessThanOrEqualEvaluands.ElementAt(1);
            // The first child in document order becomes the left operand and the second becomes
            // the right.
            return new LeOperation(operationFactory.Create(leftOperand), operationFactory.Create(rightOperand));
        }
    }
}
