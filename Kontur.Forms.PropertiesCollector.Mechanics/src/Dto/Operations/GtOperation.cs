/*
 * Builds a greater-than comparison of two operations by handing OperationType.Gt and both operands
 * to CompareOperation.
 */
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class GtOperation : CompareOperation
    {
        public GtOperation(IOperation leftOperation, IOperation rightOperation)
            : base(OperationType.Gt, leftOperation, rightOperation)
        {
        }
    }
}
