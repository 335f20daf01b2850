/*
 * Node that chooses among a list of Condition entries.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class ChooseOperation : OperationBase
    {
        public ChooseOperation(List<Condition> conditions) : base(OperationType.Choose)
        {
            Conditions = conditions;
        }

        public List<Condition> Conditions { get; }

        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            // Each Condition reports its own used variables, chained in list order with duplicates
            // kept; an empty list yields no names.
            return Conditions.SelectMany(c => c.GetUsedVariables(propertySet));
        }
    }
}
