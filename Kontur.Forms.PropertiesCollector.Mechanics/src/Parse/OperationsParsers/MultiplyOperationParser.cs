using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    /// <summary>
    /// Builds a MultiplyOperation from all child elements, each parsed by the operation factory,
    /// and requires at least two children.
    /// </summary>
    internal class MultiplyOperationParser : BaseOperationParser
    {
        public MultiplyOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("multiply", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Two checks give distinct messages, first for no children at all and then for exactly
            // one; any count of two or more passes.
            if (!element.HasElements)
                throw new InvalidOperationException("У элемента 'multiply' отсутствуют дети");
            if (element.Elements().Count() == 1)
                throw new InvalidOperationException("У элемента 'multiply' один ребенок");
            // Operands keep document order, so three children give a list of three operations.
            var operands = element.Elements().Select(element1 => operationFactory.Create(element1)).ToList();
            return new MultiplyOperation(operands);
        }
    }
}
