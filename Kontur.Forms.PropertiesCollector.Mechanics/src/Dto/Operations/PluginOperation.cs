/*
 * Describes a call to a named plugin, marked static or not; it has no operand operations, so it
 * reports no used variables whatever property set is passed.
 */
using System.Collections.Generic;
using System.Linq;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class PluginOperation : OperationBase
    {
        public PluginOperation(string pluginName, bool isStatic) : base(OperationType.Plugin)
        {
            PluginName = pluginName;
            IsStatic = isStatic;
        }

        public string PluginName { get; }
        public bool IsStatic { get; }
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => Enumerable.Empty<string>();
    }
}
