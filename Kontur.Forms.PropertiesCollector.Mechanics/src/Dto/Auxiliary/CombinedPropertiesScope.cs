/*
 * Joins several property scopes into one and answers every query by asking each inner scope in
 * order and concatenating the results, without removing duplicates. Narrowing to a scenario builds
 * a new combined scope from only those inner scopes that report use of that scenario.
 */
using System.Collections.Generic;
using System.Linq;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class CombinedPropertiesScope : IPropertiesScope
    {
        private readonly List<IPropertiesScope> innerScopes = new List<IPropertiesScope>();

        /// <summary>
        /// Used only by GetForScenario, which starts from an empty list and fills innerScopes
        /// directly.
        /// </summary>
        private CombinedPropertiesScope()
        {
        }

        public CombinedPropertiesScope(IEnumerable<IPropertiesScope> innerScopes)
        {
            this.innerScopes.AddRange(innerScopes);
        }

        public List<IPropertiesScope> InnerScopes => innerScopes;
        
        public IEnumerable<string> GetUsedScenarios()
        {
            return innerScopes.SelectMany(s => s.GetUsedScenarios());
        }

        public bool UsedInScenario(string scenario)
        {
            return innerScopes.Any(s => s.UsedInScenario(scenario));
        }

        public IPropertiesScope GetForScenario(string scenario)
        {
            var result = new CombinedPropertiesScope();
            foreach (var innerScope in innerScopes)
            {
                // Skipping unused inner scopes matters because an inner ChoosePropertiesScope
                // throws on a scenario it does not use; if no inner scope matches, the result is
                // an empty combined scope rather than an error.
                if (innerScope.UsedInScenario(scenario))
                    result.innerScopes.Add(innerScope.GetForScenario(scenario));
            }

            return result;
        }

        public IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet, PropertyCollectingMode? propertyCollectingMode = null)
        {
            return innerScopes.SelectMany(s => s.GetDirectlyUsedVariables(propertySet, propertyCollectingMode));
        }

        public IEnumerable<IPropertyInfo> GetUsedProperties()
        {
            return innerScopes.SelectMany(s => s.GetUsedProperties());
        }
    }
}
