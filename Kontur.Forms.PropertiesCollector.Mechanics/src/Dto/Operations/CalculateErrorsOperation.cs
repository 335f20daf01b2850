/*
 * Node of type CalculateErrors that takes no operands and reads no variables.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class CalculateErrorsOperation : OperationBase
    {
        public CalculateErrorsOperation() : base(OperationType.CalculateErrors)
        {
        }

        /// <summary>
        /// With nothing to read, it adds no names to dependency collection.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Enumerable.Empty<string>();
    }
}
