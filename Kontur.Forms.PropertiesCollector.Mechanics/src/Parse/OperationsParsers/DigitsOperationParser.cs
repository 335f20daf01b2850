/*
 * Parses a 'digits' element wrapping one child operation into a digits operation with a DigitsMode
 * read from the 'mode' attribute.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class DigitsOperationParser : BaseOperationParser
    {
        public DigitsOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("digits", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            if(element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'digits' должен быть один ребенок");
            var mode = element.Attribute("mode");
            // A missing attribute and an unrecognized value share one error; matching ignores
            // case, and as with any Enum.TryParse a numeric string is also accepted.
            if(mode == null || !Enum.TryParse(mode.Value, true, out DigitsMode enumMode))
                throw new InvalidOperationException("У элемента 'digits' должен быть атрибут 'mode'");
            // The child is parsed only after both checks pass, so Single cannot throw here.
            var operation = operationFactory.Create(element.Elements().Single());
            return new DigitsOperation(operation, enumMode);
        }
    }
}
