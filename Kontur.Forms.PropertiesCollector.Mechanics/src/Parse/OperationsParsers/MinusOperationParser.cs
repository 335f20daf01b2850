/*
 * Creates a MinusOperation around the element's single child, which is parsed recursively through
 * the operation factory and may be any nested operation.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class MinusOperationParser : BaseOperationParser
    {
        public MinusOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("minus", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // This guards the Single call below: an element with zero or several children is
            // rejected here with an InvalidOperationException.
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'minus' должен быть один ребенок");
            var operands = element.Elements().Single();
            var operand = operationFactory.Create(operands);
            return new MinusOperation(operand);
        }
    }
}
