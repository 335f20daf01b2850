/*
 * Builds an LtOperation from an element with exactly two children. The shared operation factory
 * parses each child into its own operation, which may be nested.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class LtOperationParser : BaseOperationParser
    {
        public LtOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("lt", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Counts of zero, one, or three and more fail here, before any operand is parsed.
            if (element.Elements().Count() != 2)
                throw new InvalidOperationException("У элемента 'lt' должно быть 2 ребенка");
            var lessThanEvaluands = element.Elements().ToArray();
            var leftOperand = lessThanEvaluands.First();
            var rightOperand = lessThanEvaluands.ElementAt(1);
            // Order matters: the first child in document order becomes the left operand and the
            // second the right.
            return new LtOperation(operationFactory.Create(leftOperand), operationFactory.Create(rightOperand));
        }
    }
}
