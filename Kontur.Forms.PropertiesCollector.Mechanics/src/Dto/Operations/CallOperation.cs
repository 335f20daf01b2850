/*
 * Node for calling a named function with argument operations. Its variable report covers the
 * arguments and also the body of each function in the property set whose name matches.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class CallOperation : OperationBase
    {
        public CallOperation(string name, List<IOperation> parameters) : base(OperationType.Call)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; }

        public List<IOperation> Parameters { get; }

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            var variables = Parameters.SelectMany(p => p.GetDirectlyUsedVariables(propertySet));
            // Matching is by exact name against all FunctionInfos. With no match only argument
            // names are reported, and several matches add every matching body's names.
            var functions = propertySet.FunctionInfos
                .Where(f => f.Name == Name)
                .SelectMany(b => b.Body.GetDirectlyUsedVariables(propertySet));

            return Enumerable.Concat(variables, functions);
        }
    }
}
