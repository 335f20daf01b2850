/*
 * Node that refers to a named global value of a given ValueType.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class GlobalOperation : OperationBase
    {
        public GlobalOperation(string name, ValueType type) : base(OperationType.Global)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public ValueType Type { get; }

        /// <summary>
        /// The global's Name is not reported, so this node adds nothing to dependency collection
        /// and the result is always empty.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Enumerable.Empty<string>();
    }
}
