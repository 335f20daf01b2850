/*
 * Shared base for two-operand comparison nodes. Subclasses such as EqOperation and GeOperation
 * only pick the OperationType, while this class stores both sides and reports their variables.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal abstract class CompareOperation : OperationBase
    {
        protected CompareOperation(OperationType operationType, IOperation leftOperation, IOperation rightOperation) : base(operationType)
        {
            LeftOperation = leftOperation;
            RightOperation = rightOperation;
        }

        public IOperation LeftOperation { get; }

        public IOperation RightOperation { get; }

        /// <summary>
        /// Left-side names precede right-side names, both sides are always asked, and duplicates
        /// remain.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => LeftOperation.GetDirectlyUsedVariables(propertySet).Concat(RightOperation.GetDirectlyUsedVariables(propertySet));
    }
}
