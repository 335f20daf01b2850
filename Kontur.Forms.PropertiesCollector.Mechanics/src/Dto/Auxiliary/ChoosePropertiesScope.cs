/*
 * Represents a 'choose' block as an ordered list of cases, each a condition with its properties,
 * and answers scope queries by flattening over every case. Scenarios come from each property's
 * AddScenarios, so GetForScenario can rebuild the same cases while keeping only the properties
 * added in a given scenario. Variable queries gather the case conditions' variables plus the
 * properties' own variables.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class ChoosePropertiesScope : IPropertiesScope
    {
        /// <summary>
        /// Cases keep the order in which AddCase appended them, and GetForScenario preserves that
        /// order.
        /// </summary>
        private readonly List<ChoosePropertiesCase> cases = new List<ChoosePropertiesCase>();

        public List<ChoosePropertiesCase> Cases => cases;

        public IEnumerable<string> GetUsedScenarios()
        {
            return cases
                .SelectMany(@case => @case.Properties.SelectMany(property => property.AddScenarios));
        }

        /// <summary>
        /// Re-flattens every case on each call, so the cost grows with the total number of
        /// properties.
        /// </summary>
        public bool UsedInScenario(string scenario) => GetUsedScenarios().Contains(scenario);

        public IPropertiesScope GetForScenario(string scenario)
        {
            // Throws instead of returning an empty scope when no property in any case lists the
            // scenario.
            if (!UsedInScenario(scenario))
                throw new System.InvalidOperationException($"'choose' не используется в сценарии {scenario}");
            var resultPropertyScope = new ChoosePropertiesScope();
            foreach (var @case in cases)
            {
                // A case whose properties all lack the scenario is still added with an empty list,
                // so the result has the same conditions as the source.
                var resultCasePoperties = @case.Properties.Where(p => p.AddScenarios.Contains(scenario)).ToList();
                resultPropertyScope.AddCase(new ChoosePropertiesCase(@case.Condition, resultCasePoperties));
            }

            return resultPropertyScope;
        }

        public IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet, PropertyCollectingMode? propertyCollectingMode = null)
        {
            // Condition variables are taken regardless of the mode filter, and a null condition
            // contributes nothing.
            var casesVariables = cases.SelectMany(c => c.Condition?.GetDirectlyUsedVariables(propertySet) ?? Enumerable.Empty<string>());
            var resultVariableNames = cases.SelectMany(c => c.Properties
                .Where(p => propertyCollectingMode == null || p.Mode == propertyCollectingMode)
                .SelectMany(p => p.GetDirectlyUsedVariables(propertySet)));

            return casesVariables.Concat(resultVariableNames);
        }

        public IEnumerable<IPropertyInfo> GetUsedProperties()
        {
            return cases.SelectMany(c => c.Properties);
        }

        public void AddCase(ChoosePropertiesCase choosePropertiesCase)
        {
            cases.Add(choosePropertiesCase);
        }
    }
}
