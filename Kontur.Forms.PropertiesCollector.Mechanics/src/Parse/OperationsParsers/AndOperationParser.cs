/*
 * Turns an 'and' element into an AndOperation. Each child element is handed back to the shared
 * operation factory to become an operand, so nesting of any depth is parsed recursively.
 */
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class AndOperationParser : BaseOperationParser
    {
        public AndOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor) : base("and", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Rejects both an element with no children and one with a lone child, so an
            // AndOperation always gets two or more operands.
            if (!element.HasElements)
                throw new System.InvalidOperationException("У элемента 'and' отсутствуют дети");
            if (element.Elements().Count() == 1)
                throw new System.InvalidOperationException("У элемента 'and' один ребенок");
            var operations = element.Elements().Select(element1 => operationFactory.Create(element1)).ToList();
            return new AndOperation(operations);
        }
    }
}
