/*
 * Builds a SumOperation over all child elements, each parsed by the operation factory, and
 * requires at least two of them.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class SumOperationParser : BaseOperationParser
    {
        public SumOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("sum", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // No children and exactly one child fail with separate messages; two or more children
            // pass.
            if (!element.HasElements)
                throw new InvalidOperationException("У элемента 'sum' отсутствуют дети");
            if (element.Elements().Count() == 1)
                throw new InvalidOperationException("У элемента 'sum' один ребенок");
            // Operands keep document order, so four children yield a list of four operations.
            var operands = element.Elements().Select(element1 => operationFactory.Create(element1)).ToList();
            return new SumOperation(operands);
        }
    }
}
