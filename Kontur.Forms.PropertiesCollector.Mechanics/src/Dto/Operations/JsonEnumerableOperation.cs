/*
 * Describes a JSON enumerable built from several target operations, with the kind given by
 * JsonEnumerableType. Its variables are those of every target in list order; an empty list yields
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class JsonEnumerableOperation : OperationBase
    {
        public JsonEnumerableOperation(List<IOperation> targets, JsonEnumerableType type) : base(OperationType.JsonEnumerable)
        {
            Targets = targets;
            Type = type;
        }

        public List<IOperation> Targets { get; }
        public JsonEnumerableType Type { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Targets.SelectMany(t => t.GetDirectlyUsedVariables(propertySet));
    }
}
