/*
 * Describes a JSON object whose keys and values are both operations. Variable lookup walks the
 * pairs in order and lists each key's variables before its value's, so duplicates across pairs are
 * kept and an empty list yields none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class JsonObjectOperation : OperationBase
    {
        public JsonObjectOperation(List<KeyValuePair<IOperation, IOperation>> kvps) : base(OperationType.JsonObject)
        {
            Kvps = kvps;
        }

        public List<KeyValuePair<IOperation, IOperation>> Kvps { get;  }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            Kvps.SelectMany(kvp => kvp.Key.GetDirectlyUsedVariables(propertySet).Concat(kvp.Value.GetDirectlyUsedVariables(propertySet)));
    }
}
