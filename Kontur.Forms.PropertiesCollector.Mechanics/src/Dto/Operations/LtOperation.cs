/*
 * Builds a less-than comparison of two operations by handing OperationType.Lt and both operands to
 * CompareOperation.
 */
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class LtOperation : CompareOperation
    {
        public LtOperation(IOperation leftOperation, IOperation rightOperation)
            : base(OperationType.Lt, leftOperation, rightOperation)
        {
        }
    }
}
