/*
 * Holds one operand whose length is taken; reading variables passes the property set down to
 * Target, so this node adds none of its own.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    /// <summary>
    /// Length of the value produced by Target; reports only Target's variables.
    /// </summary>
    internal class LengthOperation : OperationBase
    {
        public LengthOperation(IOperation target) : base(OperationType.Length)
        {
            Target = target;
        }

        public IOperation Target { get; }
        /// <summary>
        /// For example, if Target is a SumOperation over operands reading a and b, this returns a
        /// then b.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
