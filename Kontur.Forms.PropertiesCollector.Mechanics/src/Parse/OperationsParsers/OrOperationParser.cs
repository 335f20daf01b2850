/*
 * Builds an OrOperation over every child element, each parsed through the operation factory, and
 * insists on at least two children.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class OrOperationParser : BaseOperationParser
    {
        public OrOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("or", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Empty and single-child elements are rejected with separate messages; two or more
            // children pass.
            if (!element.HasElements)
                throw new InvalidOperationException("У элемента 'or' отсутствуют дети");
            if (element.Elements().Count() == 1)
                throw new InvalidOperationException("У элемента 'or' один ребенок");
            // The operand list follows document order and holds one parsed operation per child,
            // however many children there are from two up.
            var operands = element.Elements().Select(element1 => operationFactory.Create(element1)).ToList();
            return new OrOperation(operands);
        }
    }
}
