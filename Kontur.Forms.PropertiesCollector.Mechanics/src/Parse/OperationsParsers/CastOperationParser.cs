/*
 * Parses a 'cast' element, which wraps exactly one child operation, into a cast operation with a
 * target value type.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class CastOperationParser : BaseOperationParser
    {
        public CastOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base("cast", operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element)
        {
            // Exactly one child is required, so the Single call below cannot throw.
            if(element.Elements().Count() != 1)
                throw new InvalidOperationException("У элемента 'cast' должен быть один ребенок");
        
            var operation = operationFactory.Create(element.Elements().Single());
            // The target type comes from the base helper, with Decimal passed as the default type.
            var targetType = GetValueType(element, ValueType.Decimal);
            return new CastOperation(operation, targetType);
        }
    }
}
