/*
 * Equality comparison node: a CompareOperation tagged OperationType.Eq that inherits its variable
 * reporting unchanged.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class EqOperation : CompareOperation
    {
        public EqOperation(IOperation leftOperation, IOperation rightOperation) : base(OperationType.Eq, leftOperation, rightOperation)
        {
        }
    }
}
