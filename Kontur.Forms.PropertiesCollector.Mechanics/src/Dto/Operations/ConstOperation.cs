/*
 * Node for a literal value held as an OperationResult together with its declared ValueType.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class ConstOperation : OperationBase
    {
        public ConstOperation(OperationResult value, ValueType type) : base(OperationType.Const)
        {
            Value = value;
            Type = type;
        }

        public OperationResult Value { get; }

        public ValueType Type { get; }

        /// <summary>
        /// A literal depends on no variable, so dependency walks stop here with an empty sequence.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Enumerable.Empty<string>();
    }
}
