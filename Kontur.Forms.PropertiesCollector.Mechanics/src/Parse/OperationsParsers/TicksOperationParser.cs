/*
 * Creates a TicksOperation whose operand is the element's single child. The operation factory
 * parses that child, so it can be any nested operation the factory supports.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class TicksOperationParser : BaseOperationParser
    {
        public TicksOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("ticks", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Zero or several children are rejected here, which keeps the Single call below from
            // throwing.
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'ticks' должен быть один ребенок");
            var operands = element.Elements().Single();
            var operand = operationFactory.Create(operands);
            return new TicksOperation(operand);
        }
    }
}
