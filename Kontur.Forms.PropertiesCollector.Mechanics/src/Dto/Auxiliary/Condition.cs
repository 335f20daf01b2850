/*
 * Stores one branch of a conditional: an if-operation with its result, or, through the
 * single-argument constructor, an else branch whose IfOperation is null.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class Condition
    {
        public Condition(IOperation ifOperation, IOperation thenOperation)
        {
            IfOperation = ifOperation;
            ThenOperation = thenOperation;
        }

        public Condition(IOperation elseOperation)
        {
            IfOperation = null;
            ThenOperation = elseOperation;
        }

        public IOperation IfOperation { get; }
        public IOperation ThenOperation { get; }
        /// <summary>
        /// Lists the result's variables first, then the condition's; an else branch adds nothing
        /// for its missing condition.
        /// </summary>
        public IEnumerable<string> GetUsedVariables(IPropertySet propertySet) =>
            ThenOperation.GetDirectlyUsedVariables(propertySet).Concat(IfOperation?.GetDirectlyUsedVariables(propertySet) ?? Enumerable.Empty<string>());
    }
}
