/*
 * Describes replacing an old value with a new one inside a target, where all three are operations.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class ReplaceOperation : OperationBase
    {
        public ReplaceOperation(IOperation target, IOperation oldValue, IOperation newValue)
            : base(OperationType.Replace)
        {
            Target = target;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public IOperation Target { get; }
        public IOperation OldValue { get; }
        public IOperation NewValue { get; }

        /// <summary>
        /// Reports the target's variables, then the old value's, then the new value's, so variables
        /// in the replacement arguments count as used too.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Target.GetDirectlyUsedVariables(propertySet).Concat(OldValue.GetDirectlyUsedVariables(propertySet)).Concat(NewValue.GetDirectlyUsedVariables(propertySet));
    }
}
