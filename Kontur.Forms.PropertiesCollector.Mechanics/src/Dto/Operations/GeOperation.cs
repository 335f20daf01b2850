/*
 * Greater-or-equal comparison node: a CompareOperation tagged OperationType.Ge that reports both
 * sides' variables.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class GeOperation : CompareOperation
    {
        public GeOperation(IOperation leftOperation, IOperation rightOperation) : base(OperationType.Ge, leftOperation, rightOperation)
        {
        }
    }
}
