/*
 * Describes deserializing the value of a target operation as JSON into a given value type; its
 * variables are exactly those of that target, since the type adds none.
 */
using System;
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class JsonDeserializeOperation : OperationBase
    {
        public JsonDeserializeOperation(IOperation target, ValueType type) : base(OperationType.JsonDeserialize)
        {
            Target = target;
            Type = type;
        }

        public IOperation Target { get; }
        public ValueType Type { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
