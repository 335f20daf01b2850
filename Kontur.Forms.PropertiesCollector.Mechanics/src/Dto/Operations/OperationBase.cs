/*
 * Gives every operation a fixed OperationType, set once by the subclass constructor, and requires
 * each subclass to report the variables it uses.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal abstract class OperationBase : IOperation
    {
        public OperationType OperationType { get; }
        public abstract IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet);

        protected OperationBase(OperationType operationType)
        {
            OperationType = operationType;
        }
    }
}
