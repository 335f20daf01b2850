/*
 * Holds one parsed property rule unchanged, with no checks on its arguments. The variables it uses
 * directly are the ones its root operation reports for the given set.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class PropertyInfo : IPropertyInfo
    {
        public PropertyInfo(string name, IOperation rootOperation, List<string> addScenarios, string description,
                            PropertyCollectingMode mode, string match, bool allowNull)
        {
            Name = name;
            RootOperation = rootOperation;
            AddScenarios = addScenarios;
            Description = description;
            Mode = mode;
            Match = match;
            AllowNull = allowNull;
        }

        public string Name { get; }
        public string Description { get; }
        public IOperation RootOperation { get; }
        public List<string> AddScenarios { get; }
        public PropertyCollectingMode Mode { get; }
        public string Match { get; }
        public bool AllowNull { get; }

        /// <summary>
        /// Needs a non-null RootOperation. The property set is passed straight through to it.
        /// </summary>
        public IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet) => RootOperation.GetDirectlyUsedVariables(propertySet);
    }
}
