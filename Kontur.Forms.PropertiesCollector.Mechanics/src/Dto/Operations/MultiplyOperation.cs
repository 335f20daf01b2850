/*
 * Describes a product of any number of operand operations; it reports each operand's variables in
 * list order, keeps duplicates, and reports none for an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class MultiplyOperation : OperationBase
    {
        public MultiplyOperation(List<IOperation> operands) : base(OperationType.Multiply)
        {
            Operands = operands;
        }

        public List<IOperation> Operands { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Operands.SelectMany(o => o.GetDirectlyUsedVariables(propertySet));
    }
}
