/*
 * Holds the parsed parts of one property definition set: a properties scope, raw, mix and
 * calculated variable descriptions, plugin names, regex patterns, and plain and aggregate function
 * descriptions, all set once in the constructor. GetUsedPaths collects the paths the set reads
 * from. It takes raw variable paths, mix variable paths and property match strings, drops the root
 * match "/", and removes duplicates. CreateEmpty gives a set whose arrays are all empty rather
 * than null, so callers can enumerate them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto
{
    internal class PropertySet : IPropertySet
    {
        public PropertySet(
            IPropertiesScope propertiesScope, 
            IRawVariableInfo[] rawVariableInfos, 
            IMixVariableInfo[] mixVariableInfos,
            ICalculatedVariableInfo[] calculatedVariableInfos, 
            string[] pluginNames,
            string[] regexPatterns,
            IFunctionInfo[] functionInfos,
            IFunctionInfo[] aggrFunctionInfos)
        {
            PropertiesScope = propertiesScope;
            RawVariableInfos = rawVariableInfos;
            MixVariableInfos = mixVariableInfos;
            CalculatedVariableInfos = calculatedVariableInfos;
            PluginNames = pluginNames;
            RegexPatterns = regexPatterns;
            FunctionInfos = functionInfos;
            AggrFunctionInfos = aggrFunctionInfos;
        }

        public IPropertiesScope PropertiesScope { get; }
        public IRawVariableInfo[] RawVariableInfos { get; }
        public IMixVariableInfo[] MixVariableInfos { get; }
        public ICalculatedVariableInfo[] CalculatedVariableInfos { get; }
        public string[] PluginNames { get; }
        public string[] RegexPatterns { get; }
        public IFunctionInfo[] FunctionInfos { get; }
        public IFunctionInfo[] AggrFunctionInfos { get; }

        public IEnumerable<string> GetUsedPaths()
        {
            IEnumerable<string> paths = RawVariableInfos.Select(x => x.Path);
            IEnumerable<string> mixPaths = MixVariableInfos.Select(x => x.Path);
            IEnumerable<string> propertiesMatch = PropertiesScope
                .GetUsedProperties().Where(x => x.Match != "/")
                .Select(x => x.Match);

            return paths.Concat(mixPaths).Concat(propertiesMatch).Distinct();
        }

        public static PropertySet CreateEmpty()
        {
            // The scope is a CombinedPropertiesScope over zero scopes, so it still answers
            // GetUsedProperties instead of being null.
            return new PropertySet(
                new CombinedPropertiesScope(new IPropertiesScope[0]), 
                new IRawVariableInfo[0], 
                new IMixVariableInfo[0], 
                new ICalculatedVariableInfo[0], 
                new string[0],
                new string[0],
                new IFunctionInfo[0],
                new IFunctionInfo[0]);
        }
    }
}
