/*
 * Orders calculated variables so that each one comes after every calculated variable it reads. It
 * uses a depth-first walk over the names each variable's root operation reports for the property
 * set. SortInTopologicalOrder keys the infos by name, starts the walk from each of them and maps
 * the ordered names back to infos. A dependency cycle aborts the walk with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal static class CalculationHelper
    {
        public static IEnumerable<T> SortInTopologicalOrder<T>(T[] varsInfos, IPropertySet propertySet) where T : ICalculatedVariableInfo
        {
            // Duplicate names make ToDictionary throw.
            var varsDict = varsInfos.ToDictionary(x => x.Name, x => x);
            var topologicalOrder = GetAllVariablesToCalculateInTopologicalOrder(
                varsInfos.Select(x => x.Name), varsDict, propertySet);
            return topologicalOrder.Select(x => varsDict[x]);
        }

        public static IEnumerable<string> GetAllVariablesToCalculateInTopologicalOrder<T>(
            IEnumerable<string> necessaryCalculatedVariables,
            IDictionary<string, T> allCalculatedVariables,
            IPropertySet propertySet) where T: ICalculatedVariableInfo
        {
            var visitedVariables = new HashSet<string>();
            var variablesToCalculate = new List<string>();
            var inVisitingProcess = new HashSet<string>();

            void Visit(string variable)
            {
                // This is checked before the visited set because a variable on the current path is
                // already visited, and testing that first would return quietly and hide the cycle.
                if (inVisitingProcess.Contains(variable))
                    throw new InvalidOperationException("Циклическая зависимость в переменной: '" + variable + "'");
                if (visitedVariables.Contains(variable)) return;

                visitedVariables.Add(variable);
                inVisitingProcess.Add(variable);

                foreach (var requiredVariable in GetDirectlyUsedCalculatedVariables(variable, allCalculatedVariables, propertySet))
                    Visit(requiredVariable);
                // A variable is added only after all its dependencies, giving post-order: if A
                // uses B and B uses C, visiting A yields [C, B, A].
                variablesToCalculate.Add(variable);

                inVisitingProcess.Remove(variable);
            }

            foreach (var necessaryCalculatedVariable in necessaryCalculatedVariables)
                Visit(necessaryCalculatedVariable);
            return variablesToCalculate;
        }

        private static IEnumerable<string> GetDirectlyUsedCalculatedVariables<T>(
            string variable, IDictionary<string, T> allCalculatedVariables, IPropertySet propertySet) where T : ICalculatedVariableInfo
        {
            var usedVariables = allCalculatedVariables[variable].RootOperation.GetDirectlyUsedVariables(propertySet);
            // Used names that are not keys of the dictionary are not followed, so only calculated
            // dependencies are ordered.
            return usedVariables.Where(allCalculatedVariables.ContainsKey);
        }
    }
}
