/*
 * Holds two filter lookups as given: filter function name to its reflected method, and path prefix
 * to the list of fields cached for that prefix.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class FilterFunctionsContainer
    {
        public FilterFunctionsContainer(Dictionary<string, MethodInfo> filterFunctionNameToMethodInfo, Dictionary<string, List<FieldInfo>> pathPrefixToFilterCache)
        {
            FilterFunctionNameToMethodInfo = filterFunctionNameToMethodInfo;
            PathPrefixToFilterCache = pathPrefixToFilterCache;
        }

        public Dictionary<string, MethodInfo> FilterFunctionNameToMethodInfo { get; }
        public Dictionary<string, List<FieldInfo>> PathPrefixToFilterCache { get; }
    }
}
