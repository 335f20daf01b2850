/*
 * Pairs a condition operation with the list of properties that belong to that branch of a 'choose'
 * scope; ChoosePropertiesScope builds and filters these pairs.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class ChoosePropertiesCase
    {
        public ChoosePropertiesCase(IOperation condition, List<IPropertyInfo> properties)
        {
            Condition = condition;
            Properties = properties;
        }

        public IOperation Condition { get; }
        public List<IPropertyInfo> Properties { get; }
    }
}
