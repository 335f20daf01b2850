/*
 * Builds a less-than-or-equal comparison of two operations by handing OperationType.Le and both
 * operands to CompareOperation.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class LeOperation : CompareOperation
    {
        public LeOperation(IOperation leftOperation, IOperation rightOperation)
            : base(OperationType.Le, leftOperation, rightOperation)
        {
        }
    }
}
