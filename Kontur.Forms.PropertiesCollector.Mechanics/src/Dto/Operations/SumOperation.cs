/*
 * Describes a sum over any number of operand operations, tagged OperationType.Sum. It reports the
 * operands' variables in list order; a variable used in two operands appears twice, and an empty
 * list yields none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class SumOperation : OperationBase
    {
        public SumOperation(List<IOperation> operands) : base(OperationType.Sum)
        {
            Operands = operands;
        }

        public List<IOperation> Operands { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Operands.SelectMany(o => o.GetDirectlyUsedVariables(propertySet));
    }
}
