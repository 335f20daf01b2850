/*
 * The parsed form of a property set. It holds the properties scope, the raw, mix and calculated
 * variable descriptions, plugin names, the function and aggregate function descriptions and regex
 * patterns, and it can list the paths in use. IPropertySetParser produces it, and VariableLoader
 * passes it on when working out which calculated variables to precompute.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto
{
    internal interface IPropertySet
    {
        IPropertiesScope PropertiesScope { get; }
        IRawVariableInfo[] RawVariableInfos { get; }
        IMixVariableInfo[] MixVariableInfos { get; }
        ICalculatedVariableInfo[] CalculatedVariableInfos { get; }
        string[] PluginNames { get; }
        IFunctionInfo[] FunctionInfos { get; }
        IFunctionInfo[] AggrFunctionInfos { get; }
        string[] RegexPatterns { get; }
        IEnumerable<string> GetUsedPaths();
    }
}
