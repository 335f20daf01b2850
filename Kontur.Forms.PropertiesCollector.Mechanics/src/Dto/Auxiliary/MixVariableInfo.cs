/*
 * Bundles the parse results for one mixed variable, namely its path, per-prefix filters, aggregate
 * and function calls, root operation and value type, into a set of read-only references. The lists
 * and the dictionary themselves stay mutable by whoever holds them.
 */
using System;
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class MixVariableInfo : IMixVariableInfo
    {
        /// <summary>
        /// filterPrefix is optional and left null when omitted; the operation argument becomes
        /// RootOperation.
        /// </summary>
        public MixVariableInfo(string name, string path, 
            Dictionary<string, FilterInfo> pathPrefixToFilterInfo, bool fromFilter, 
            List<(string pathPrefix, string path)> aggrFuncs, List<IFunctionInfo> functionCallInfos, IOperation operation, 
            ValueType type, string filterPrefix = null)
        {
            Name = name;
            Path = path;
            FilterPrefix = filterPrefix;
            PathPrefixToFilterInfo = pathPrefixToFilterInfo;
            FromFilter = fromFilter;
            FunctionCallInfos = functionCallInfos;
            RootOperation = operation;
            AggrFuncs = aggrFuncs;
            Type = type;
        }

        public string Name { get; }
        public string Path { get; }
        public string FilterPrefix { get; }
        public Dictionary<string, FilterInfo> PathPrefixToFilterInfo { get; }
        public bool FromFilter { get; }
        /// <summary>
        /// Holds the same list passed in as aggrFuncs; only the tuple element names differ.
        /// </summary>
        public List<(string aggrFunc, string match)> AggrFuncs { get; }
        public List<IFunctionInfo> FunctionCallInfos { get; }
        public IOperation RootOperation { get; }
        public ValueType Type { get; }
    }
}
