/*
 * Wraps the element's single child in a NotOperation after the operation factory parses it, so the
 * negated operand can be any nested operation.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class NotOperationParser : BaseOperationParser
    {
        public NotOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("not", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Exactly one child is required, so the Single call below cannot throw; zero or two
            // children raise an InvalidOperationException here.
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'not' должен быть один ребёнок");
            XElement operand = element.Elements().Single();
            return new NotOperation(operationFactory.Create(operand));
        }
    }
}
