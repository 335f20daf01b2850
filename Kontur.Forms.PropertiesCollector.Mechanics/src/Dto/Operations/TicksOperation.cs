/*
 * Ticks node wrapping one operand; variable collection is left wholly to Target, so operands
 * nested under Target are reached through Target's own GetDirectlyUsedVariables.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    /// <summary>
    /// Ticks of the value produced by Target; reports Target's variables only.
    /// </summary>
    internal class TicksOperation : OperationBase
    {
        public TicksOperation(IOperation target) : base(OperationType.Ticks)
        {
            Target = target;
        }

        public IOperation Target { get; }
        /// <summary>
        /// Whatever Target reports, duplicates included, is returned as it stands.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
