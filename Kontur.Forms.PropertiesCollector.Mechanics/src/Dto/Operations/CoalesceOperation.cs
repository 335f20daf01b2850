/*
 * Node holding a list of operand operations joined by a coalesce step.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class CoalesceOperation : OperationBase
    {
        public CoalesceOperation(List<IOperation> operands) : base(OperationType.Coalesce)
        {
            Operands = operands;
        }

        public List<IOperation> Operands { get; }

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            // Every operand's names are reported, in order and with duplicates, whichever operand
            // would give the value.
            return Operands.SelectMany(o => o.GetDirectlyUsedVariables(propertySet));
        }
    }
}
