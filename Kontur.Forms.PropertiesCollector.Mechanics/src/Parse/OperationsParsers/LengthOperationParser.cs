/*
 * Turns an element with exactly one child into a LengthOperation. The child is parsed by the
 * operation factory, so the operand can be any nested operation.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class LengthOperationParser : BaseOperationParser
    {
        public LengthOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("length", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Zero or several children are rejected here, and the Single call below relies on this
            // check.
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'length' должен быть один ребенок");
            var operand = operationFactory.Create(element.Elements().Single());
            return new LengthOperation(operand);
        }
    }
}
