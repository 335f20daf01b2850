/*
 * Parses a 'coalesce' element into a coalesce operation over its child operations, kept in
 * document order.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class CoalesceOperationParser : BaseOperationParser
    {
        public CoalesceOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("coalesce", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // No children and a single child are rejected with separate messages, so at least two
            // operations always reach CoalesceOperation.
            if(!element.HasElements)
                throw new InvalidOperationException("У элемента 'coalesce' отсутствуют дети");
            if(element.Elements().Count() == 1)
                throw new InvalidOperationException("У элемента 'coalesce' один ребенок");
            // Each child is parsed independently by the factory; ToList forces parsing now, so a
            // bad child throws from Create.
            var operations = element.Elements()
                .Select(element1 => operationFactory.Create(element1))
                .ToList();
            return new CoalesceOperation(operations);
        }
    }
}
