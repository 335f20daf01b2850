/*
 * Groups the parsed format properties, conversions, bindings and named custom sets into one object
 * that is passed around as a unit.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System.Collections.Generic;
    using System.Linq;

    public class FormatPropertiesContainer
    {
        public FormatPropertiesContainer(FormatPropertiesSet properties, PropertyConversionsSet conversions, FormatBindingsSet bindings, List<NamedSet> customSets)
        {
            Properties = properties;
            Conversions = conversions;
            Bindings = bindings;
            CustomSets = customSets;
        }

        public FormatPropertiesSet Properties { get; private set; }

        public PropertyConversionsSet Conversions { get; private set; }

        public FormatBindingsSet Bindings { get; private set; }

        public List<NamedSet> CustomSets { get; private set; }

        /// <summary>
        /// Returns the first custom set whose name equals the given one exactly, or null if none
        /// matches.
        /// </summary>
        public NamedSet GetCustomSet(string name)
        {
            return CustomSets.FirstOrDefault(s => s.Name == name);
        }
    }
}
