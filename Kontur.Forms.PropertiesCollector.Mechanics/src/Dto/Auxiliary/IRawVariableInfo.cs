/*
 * Describes a variable read from a path. It carries a filter prefix and per-prefix filter info, a
 * FromFilter flag, the aggregate functions applied together with their match strings, and the
 * function calls tied to it.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IRawVariableInfo : IVariableInfo
    {
        string Path { get; }
        string FilterPrefix { get; }
        Dictionary<string, FilterInfo> PathPrefixToFilterInfo { get; }
        bool FromFilter { get; }
        List<(string aggrFunc, string match)> AggrFuncs { get; }
        List<IFunctionInfo> FunctionCallInfos { get; }
    }
}
