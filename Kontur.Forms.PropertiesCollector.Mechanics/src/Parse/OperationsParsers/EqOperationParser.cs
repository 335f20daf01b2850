/*
 * Parses an 'eq' element with exactly two children into an equality operation over the two parsed
 * operands.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class EqOperationParser : BaseOperationParser
    {
        public EqOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("eq", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // The count check guarantees that First and ElementAt(1) below find elements.
            if(element.Elements().Count() != 2)
                throw new InvalidOperationException("У элемента 'eq' должно быть 2 ребенка");
            var left = element.Elements().First();
            var right = element.Elements().ElementAt(1);
            // The first child becomes the left operand and the second the right; left is parsed
            // before right.
            return new EqOperation(operationFactory.Create(left), operationFactory.Create(right));
        }
    }
}
