/*
 * Describes a reference to a variable by name and type, with an optional match string, which
 * defaults to empty, and an optional aggregate function, which defaults to null.
 */
using System.Collections.Generic;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class VarOperation : OperationBase
    {
        public VarOperation(string name, ValueType type, string match="", string aggrFunc = null) 
            : base(OperationType.Var)
        {
            Name = name;
            Type = type;
            Match = match;
            AggrFunc = aggrFunc;
        }

        public string Name { get; }
        public ValueType Type { get; }
        public string AggrFunc { get; }
        public string Match { get; }

        /// <summary>
        /// A leaf of the tree: returns only its own name and ignores the property set; Match and
        /// AggrFunc do not affect the result.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) =>
            new[] { Name };
    }
}
