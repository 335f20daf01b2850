/*
 * Describes taking a substring of a target, where start and length are themselves operations. Used
 * variables come from start, then length, then target, so a variable that drives the offset is
 * reported as well as the text's own variables.
 */
using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class SubstringOperation : OperationBase
    {
        public SubstringOperation(IOperation start, IOperation length, IOperation target) 
            : base(OperationType.Substring)
        {
            Start = start;
            Length = length;
            Target = target;
        }

        public IOperation Start { get; }
        public IOperation Length { get; }
        public IOperation Target { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Start.GetDirectlyUsedVariables(propertySet)
                .Concat(Length.GetDirectlyUsedVariables(propertySet))
                .Concat(Target.GetDirectlyUsedVariables(propertySet));
    }
}
