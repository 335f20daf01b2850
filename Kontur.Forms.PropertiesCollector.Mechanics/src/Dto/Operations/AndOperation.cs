/*
 * Node for a logical AND over a list of operand operations, which reports variables gathered from
 * every operand.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class AndOperation : OperationBase
    {
        public AndOperation(List<IOperation> operands) : base(OperationType.And)
        {
            Operands = operands;
        }

        public List<IOperation> Operands { get; }

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            // Names come in operand order with duplicates kept, and an empty list yields none; the
            // sequence is lazy.
            return Operands.SelectMany(x => x.GetDirectlyUsedVariables(propertySet));
        }
    }
}
