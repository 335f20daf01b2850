/*
 * Describes one property: its name, description, the operation that computes it, added scenarios,
 * collecting mode, match string and whether null is allowed. It can also list the variables its
 * operation uses directly.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IPropertyInfo
    {
        string Name { get; }
        string Description { get; }
        IOperation RootOperation { get; }
        List<string> AddScenarios { get; }
        PropertyCollectingMode Mode { get; }
        string Match { get; }
        bool AllowNull { get; }
        IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet);
    }
}
