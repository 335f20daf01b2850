/*
 * Node pairing a Source string with a target operation.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class GetOperation : OperationBase
    {
        public GetOperation(string source, IOperation target) : base(OperationType.Get)
        {
            Source = source;
            Target = target;
        }

        public string Source { get; }

        public IOperation Target { get; }

        /// <summary>
        /// Source is a plain string and is not reported as a variable; only the target's names
        /// count.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Target.GetDirectlyUsedVariables(propertySet);
    }
}
