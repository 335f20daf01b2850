/*
 * Builds a RoundOperation from one child operand and an optional fractionalDigits attribute, which
 * is validated as an integer from 0 to 28.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class RoundOperationParser : BaseOperationParser
    {
        public RoundOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("round", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            if (element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'round' должен быть один ребенок");
            string fractionalDigitsStr = element.Attribute("fractionalDigits")?.Value;
            int fractionalDigits;
            // A missing attribute means 0 digits. "2" gives 2, while "-1", "29" or "1.5" throw;
            // the bound of 28 matches the largest scale System.Decimal supports.
            if (fractionalDigitsStr == null)
                fractionalDigits = 0;
            else if (!int.TryParse(fractionalDigitsStr, out fractionalDigits) || fractionalDigits < 0 ||
                     fractionalDigits > 28)
                throw new InvalidOperationException(
                    "Аттрибут 'fractionalDigits' должен быть целым числом в диапазоне [0;28]");
            // The operand is parsed only after the attribute is validated, so a bad attribute
            // fails before any nested parsing starts.
            IOperation operand = operationFactory.Create(element.Elements().Single());
            return new RoundOperation(operand, fractionalDigits);
        }
    }
}
