/*
 * Extension methods that narrow a property set by dependency analysis. GetForScenario takes the
 * properties scope for one scenario and runs GetUsedVariables to find every variable reachable
 * from it. It then builds a new PropertySet holding only those raw, mix and calculated variable
 * infos. SplitByScenarios repeats this for each scenario the scope uses plus "default".
 * GetDirectlyUsedCalculatedVariables stands apart: it looks one level deep and keeps only
 * calculated names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto
{
    internal static class PropertySetExtensions
    {
        /// <summary>
        /// Only one level is examined, so a calculated variable reached solely through another
        /// variable is not returned. Duplicates from the scope pass through, and the filter runs
        /// lazily.
        /// </summary>
        public static IEnumerable<string> GetDirectlyUsedCalculatedVariables(this IPropertySet propertySet, PropertyCollectingMode propertyCollectingMode)
        {
            var calculatedVariableNames = new HashSet<string>(propertySet	
                .CalculatedVariableInfos	
                .Select(x => x.Name));	
            var result = propertySet	
                .PropertiesScope	
                .GetDirectlyUsedVariables(propertySet, propertyCollectingMode)	
                .Where(calculatedVariableNames.Contains);	
            return result;
        }

        /// <summary>
        /// "default" is always added, and Distinct keeps it once if the scope already uses it; for
        /// example, scenarios ["a", "default"] give a and default. ToList forces every scenario's
        /// set to be built at once.
        /// </summary>
        public static IEnumerable<(string scenario, IPropertySet propertySet)> SplitByScenarios(this IPropertySet propertiesSet)
        {
            return propertiesSet
                .PropertiesScope
                .GetUsedScenarios()
                .Concat(new[] {"default"})
                .Distinct()
                .Select(usedScenario => (usedScenario, GetForScenario(propertiesSet, usedScenario)))
                .ToList();
        }

        public static IPropertySet GetForScenario(this IPropertySet propertySet, string scenario)
        {
            var props = propertySet.PropertiesScope.GetForScenario(scenario);
            var usedVariables = GetUsedVariables(props, propertySet);

            // Each info list keeps its original order and is filtered by the reachable names.
            var rawVariables = propertySet
                .RawVariableInfos
                .Where(v => usedVariables.Contains(v.Name))
                .ToArray();
            var calculatedVariables = propertySet
                .CalculatedVariableInfos
                .Where(v => usedVariables.Contains(v.Name))
                .ToArray();
            var mixVariables = propertySet
                .MixVariableInfos
                .Where(v => usedVariables.Contains(v.Name))
                .ToArray();

            // Plugin names, regex patterns, functions and aggregate functions are not pruned and
            // are passed on unchanged.
            return new PropertySet(props, rawVariables, mixVariables, calculatedVariables, propertySet.PluginNames, propertySet.RegexPatterns, propertySet.FunctionInfos,propertySet.AggrFunctionInfos);
        }

        /// <summary>
        /// Breadth-first closure over variable dependencies. ToDictionary throws if a name repeats
        /// within one info list. A name found in no list is still returned but leads to nothing
        /// further.
        /// </summary>
        private static HashSet<string> GetUsedVariables(IPropertiesScope props, IPropertySet propertySet)
        {
            var usedVariables = new HashSet<string>();
            var queue = new Queue<string>();
            var rawVariables = propertySet.RawVariableInfos.ToDictionary(v => v.Name, v => v);
            var calculatedVariables = propertySet.CalculatedVariableInfos.ToDictionary(v => v.Name, v => v);
            var mixVariables = propertySet.MixVariableInfos.ToDictionary(v => v.Name, v => v);

            // HashSet.Add returns false for a name already seen, so each name is queued at most
            // once and cyclic dependencies still let the walk end.
            void AddVariables(IEnumerable<string> variables)
            {
                foreach (var variable in variables)
                    if (usedVariables.Add(variable))
                        queue.Enqueue(variable);
            }

            // Seed the walk with the scope's direct names; null is passed as the collecting mode
            // here.
            AddVariables(props.GetDirectlyUsedVariables(propertySet, null));

            // Suppose calculated A uses raw B, whose filter uses A. A is queued first, B is queued
            // from A, and A coming back from B is skipped, giving {A, B}.
            while (queue.Count != 0)
            {
                var currentVariable = queue.Dequeue();

                // A name may appear in more than one kind, and each matching kind is followed. A
                // raw variable contributes only its path-prefix filter operations.
                if (rawVariables.TryGetValue(currentVariable, out var rawVarInfo))
                    AddVariables(rawVarInfo.PathPrefixToFilterInfo.Values.SelectMany(x => x.Operation.GetDirectlyUsedVariables(propertySet)));
                if (calculatedVariables.TryGetValue(currentVariable, out var calculatedVarInfo))
                    AddVariables(calculatedVarInfo.RootOperation.GetDirectlyUsedVariables(propertySet));
                // A mix variable contributes both its root operation and every path-prefix filter
                // operation.
                if (mixVariables.TryGetValue(currentVariable, out var mixVarInfo))
                {
                    AddVariables(mixVarInfo.RootOperation.GetDirectlyUsedVariables(propertySet));
                    AddVariables(mixVarInfo.PathPrefixToFilterInfo.Values.SelectMany(x => x.Operation.GetDirectlyUsedVariables(propertySet)));
                }
            }

            return usedVariables;
        }
    }
}
