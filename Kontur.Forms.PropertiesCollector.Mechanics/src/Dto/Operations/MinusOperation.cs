/*
 * Describes a unary minus applied to one target operation, tagged OperationType.Minus; its used
 * variables are the target's, passed through with the same property set.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class MinusOperation : OperationBase
    {
        public MinusOperation(IOperation target) : base(OperationType.Minus)
        {
            Target = target;
        }

        public IOperation Target { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
