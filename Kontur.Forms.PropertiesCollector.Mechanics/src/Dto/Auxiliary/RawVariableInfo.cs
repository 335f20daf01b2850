using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    /// <summary>
    /// A variable read straight from a document path. For one read under a filter, path is the
    /// prefix of the filtered element's children (e.g. "/@/a/b/*/") and collationPairs name the
    /// collections it is compared over.
    /// </summary>
    internal class RawVariableInfo : IRawVariableInfo
    {
        public RawVariableInfo(string name, string variablePath, Dictionary<string, FilterInfo> pathPrefixToFilterInfo, bool isUnderFilter,
                               List<(string aggrFunc, string match)> aggrFuncs = null, string path = null,
                               List<IFunctionInfo> functionCallInfos = null,
                               List<(string type, string collationPath)> collationPairs = null)
        {
            Name = name;
            Path = variablePath;
            PathPrefixToFilterInfo = pathPrefixToFilterInfo;
            FromFilter = isUnderFilter;
            AggrFuncs = aggrFuncs ?? new List<(string aggrFunc, string match)>();
            FilterPrefix = path;
            FunctionCallInfos = functionCallInfos ?? new List<IFunctionInfo>();
            CollationPairs = collationPairs ?? new List<(string type, string collationPath)>();
        }

        public string Name { get; }
        public string Path { get; }
        public string FilterPrefix { get; }
        public Dictionary<string, FilterInfo> PathPrefixToFilterInfo { get; }
        public bool FromFilter { get; }
        public List<(string aggrFunc, string match)> AggrFuncs { get; }
        public List<IFunctionInfo> FunctionCallInfos { get; }
        public List<(string type, string collationPath)> CollationPairs { get; }
    }
}
