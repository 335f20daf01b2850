/*
 * Builds a choose operation: an ordered list of conditions, each pairing an optional test
 * operation with the operation evaluated for that branch. Pairing of branch elements is delegated
 * to ChooseParser; this class validates shape and converts the paired elements through the
 * operation factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class ChooseOperationParser : BaseOperationParser
    {
        public ChooseOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("choose", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            var branches = element.Elements().ToList();
            // Each direct child must wrap exactly one operation element; a branch with zero or two
            // children fails here before any parsing starts.
            if(branches.Any(e => e.Elements().Count() != 1))
                throw new InvalidOperationException("Все дети элемента 'choose' должны иметь одного ребенка");
            var conditions = new List<Dto.Auxiliary.Condition>();
            var parsed = ChooseParser.Parse(element);
            foreach(var (conditionElement, evalElement) in parsed)
            {
                var evalOperation = operationFactory.Create(evalElement.Elements().Single());
                // A pair without a condition element becomes a condition holding only its result
                // operation; the list keeps the order in which ChooseParser yields pairs.
                if (conditionElement != null)
                {
                    var conditionOperation = operationFactory.Create(conditionElement.Elements().Single());
                    conditions.Add(new Dto.Auxiliary.Condition(conditionOperation, evalOperation));
                }
                else
                {
                    conditions.Add(new Dto.Auxiliary.Condition(evalOperation));
                }
            }
            return new ChooseOperation(conditions);
        }
    }
}
