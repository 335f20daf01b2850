/*
 * Describes a logical OR over any number of operand operations, tagged OperationType.Or; it
 * reports every operand's variables in list order without removing duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class OrOperation : OperationBase
    {
        public OrOperation(List<IOperation> operands) : base(OperationType.Or)
        {
            Operands = operands;
        }

        public List<IOperation> Operands { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Operands.SelectMany(o => o.GetDirectlyUsedVariables(propertySet));
    }
}
