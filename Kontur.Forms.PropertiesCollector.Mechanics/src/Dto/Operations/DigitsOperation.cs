/*
 * Node that applies a DigitsMode to the result of a target operation.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class DigitsOperation : OperationBase
    {
        public DigitsOperation(IOperation target, DigitsMode mode) : base(OperationType.Digits)
        {
            Mode = mode;
            Target = target;
        }

        public DigitsMode Mode { get; }
        public IOperation Target { get; }

        /// <summary>
        /// Mode does not change dependencies, so the node reports exactly what its target reports.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
