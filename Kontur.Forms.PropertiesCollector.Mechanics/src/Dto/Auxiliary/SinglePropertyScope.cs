/*
 * Wraps a single property info as a properties scope, so one property can be handled like any
 * other scope. Its scenario membership, used variables and used properties all come from that one
 * property.
 */
using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    /// <summary>
    /// Scope of one property, used in the scenarios the property is added for.
    /// </summary>
    internal class SinglePropertyScope : IPropertiesScope
    {
        public SinglePropertyScope(IPropertyInfo propertyInfo)
        {
            PropertyInfo = propertyInfo;
        }

        public IPropertyInfo PropertyInfo { get; }

        public IEnumerable<string> GetUsedScenarios() => PropertyInfo.AddScenarios;

        public bool UsedInScenario(string scenario) => PropertyInfo.AddScenarios.Contains(scenario);

        /// <summary>
        /// The scope is either wholly in a scenario or wholly out of it, so there is nothing to
        /// narrow. It returns itself, or throws when the property is not added for that scenario.
        /// </summary>
        public IPropertiesScope GetForScenario(string scenario)
        {
            if (!UsedInScenario(scenario))
                throw new System.InvalidOperationException($"'property' {PropertyInfo.Name} не используется в сценарии {scenario}");
            return this;
        }

        public IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet, PropertyCollectingMode? propertyCollectingMode = null)
        {
            // A null mode means no filtering. A property whose Mode differs from the requested one
            // contributes no variables.
            if (propertyCollectingMode != null && PropertyInfo.Mode != propertyCollectingMode)
                return Enumerable.Empty<string>();
            return PropertyInfo.GetDirectlyUsedVariables(propertySet);
        }

        public IEnumerable<IPropertyInfo> GetUsedProperties()
        {
            // A single-property scope always yields exactly that one property.
            yield return PropertyInfo;
        }
    }
}
