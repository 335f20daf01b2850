/*
 * Queries over a set of properties: the scenarios that use them, a scope narrowed to one scenario,
 * the directly used variables (optionally for one collecting mode), and the used properties.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IPropertiesScope
    {
        IEnumerable<string> GetUsedScenarios();
        bool UsedInScenario(string scenario);
        IPropertiesScope GetForScenario(string scenario);
        IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet, PropertyCollectingMode? propertyCollectingMode = null);
        IEnumerable<IPropertyInfo> GetUsedProperties();
    }
}
