/*
 * Parses a leaf 'global' element into an operation that refers to a value by its 'name' attribute,
 * with a value type whose default is Var.
 */
using System;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class GlobalOperationParser : BaseOperationParser
    {
        public GlobalOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("global", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Children are rejected outright rather than ignored.
            if (element.HasElements)
                throw new InvalidOperationException("У элемента 'global' не должно быть детей");
            var prop = element.Attribute("name")?.Value;
            // Only presence is checked, so an empty name passes.
            if (prop == null)
                throw new InvalidOperationException("У элемента 'global' должен быть атрибут 'name'");
            // Var is the default here, unlike const and cast, which pass Decimal.
            var valueType = GetValueType(element, ValueType.Var);
            return new GlobalOperation(prop, valueType);
        }
    }
}
