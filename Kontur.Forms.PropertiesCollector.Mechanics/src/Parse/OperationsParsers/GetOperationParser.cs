/*
 * Parses a 'get' element into an operation pairing a required 'source' attribute with exactly one
 * child operation.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class GetOperationParser : BaseOperationParser
    {
        public GetOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("get", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // The source attribute is checked before the children, so an element failing both
            // checks reports the missing source.
            var source = element.Attribute("source")?.Value;
            if(source == null)
                throw new InvalidOperationException("У элемента 'get' должен быть атрибут 'source'");
            if(element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'get' должен быть один ребенок");
            // Single cannot throw after the count check; the child is parsed by the shared
            // factory.
            var operation = operationFactory.Create(element.Elements().Single());
            return new GetOperation(source, operation);
        }
    }
}
