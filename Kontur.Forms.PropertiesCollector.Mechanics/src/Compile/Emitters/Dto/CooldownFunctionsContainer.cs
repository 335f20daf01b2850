/*
 * Holds two cooldown lookups as they were passed in: path prefix to a list of cooldown function
 * names, and function name to its compiled info.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class CooldownFunctionsContainer
    {
        public CooldownFunctionsContainer(Dictionary<string, List<string>> pathPrefixToCooldownFunctionNames, Dictionary<string, CompiledFunctionInfo> functionNameToFunctionInfo)
        {
            // Both dictionaries are kept by reference and never copied, so later changes made by
            // the caller are visible through this object.
            PathPrefixToCooldownFunctionNames = pathPrefixToCooldownFunctionNames;
            FunctionNameToFunctionInfo = functionNameToFunctionInfo;
        }

        public Dictionary<string, List<string>> PathPrefixToCooldownFunctionNames { get; }
        public Dictionary<string, CompiledFunctionInfo> FunctionNameToFunctionInfo { get; }
    }
}
