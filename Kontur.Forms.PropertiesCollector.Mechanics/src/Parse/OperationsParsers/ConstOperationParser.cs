/*
 * Parses a leaf 'const' element into a constant operation whose value is parsed once, here, from
 * the 'value' attribute according to the element's value type. The parsed value goes into the one
 * OperationResult field matching that type, and the type is stored alongside so later code knows
 * which field is set.
 */
using System;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.Interoperability;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class ConstOperationParser : BaseOperationParser
    {
        public ConstOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("const", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            if (element.HasElements)
                throw new InvalidOperationException("У элемента 'const' не должно быть детей");
            // Decimal is passed as the default type, unlike the global parser, which passes Var.
            var type = GetValueType(element, ValueType.Decimal);
            // The attribute may be absent: a string constant then holds a null string value, and a
            // bool constant throws FormatException because bool.TryParse returns false for null.
            var value = element.Attribute("value")?.Value;
            // Example: type bool with value "True" parses case-insensitively to true and lands in
            // boolValue; fraction and decimal both fill decimalValue through different parsers.
            // Any other type, such as Var, falls to the last arm and throws ArgumentException.
            OperationResult result = type switch
            {
                ValueType.String => new OperationResult { stringValue = value },
                ValueType.Fraction =>
                    DecimalParser.TryParseFraction(value, out var fraction)
                        ? new OperationResult { decimalValue = fraction }
                        : throw new FormatException($"Некорректный формат значения, типа fraction для операции 'const': {value}"),
                ValueType.Date =>
                    DateParser.TryParse(value, out var date)
                        ? new OperationResult { dateValue = date }
                        : throw new FormatException($"Некорректный формат значения, типа date для операции 'const': {value}"),
                ValueType.Decimal =>
                    DecimalParser.TryParseDecimal(value, out var @decimal)
                        ? new OperationResult { decimalValue = @decimal }
                        : throw new FormatException($"Некорректный формат значения, типа decimal для операции 'const': {value}"),
                ValueType.Bool =>
                    bool.TryParse(value, out var val)
                        ? new OperationResult { boolValue = val }
                        : throw new FormatException($"Некорректный формат значения, типа bool для операции 'const': {value}"),
                _ => throw new ArgumentException($"Недопустимый тип значения (атрибут 'type') для операции 'const': {element}")
            };
            return new ConstOperation(result, type);
        }
    }
}
