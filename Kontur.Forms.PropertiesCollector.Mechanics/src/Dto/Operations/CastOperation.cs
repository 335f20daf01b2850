/*
 * Node that converts the result of a target operation to a ValueType.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class CastOperation : OperationBase
    {
        public CastOperation(IOperation target, ValueType type) : base(OperationType.Cast)
        {
            Target = target;
            Type = type;
        }

        public IOperation Target { get; }

        public ValueType Type { get; }

        /// <summary>
        /// The cast reads nothing by itself, so its dependencies are exactly the target's; the
        /// ValueType it converts to plays no part.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
