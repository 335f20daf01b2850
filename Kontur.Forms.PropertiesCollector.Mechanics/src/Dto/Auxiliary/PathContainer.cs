/*
 * Groups a path with the filters attached to its prefixes, the raw variables and the function
 * calls found in it, keeping the caller's collections as given.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class PathContainer : IPathContainer
    {
        /// <summary>
        /// No argument is checked, and the references are stored directly, so later changes to
        /// these lists and the dictionary show through the properties.
        /// </summary>
        public PathContainer(string path, Dictionary<string, FilterInfo> pathPrefixToFilterInfo,
            List<IRawVariableInfo> rawVariableInfos, List<IFunctionInfo> functionCallInfos)
        {
            Path = path;
            RawVariableInfos = rawVariableInfos;
            FunctionCallInfos = functionCallInfos;
            PathPrefixToFilterInfo = pathPrefixToFilterInfo;
        }

        public List<IFunctionInfo> FunctionCallInfos { get; }

        public string Path { get; }
        public Dictionary<string, FilterInfo> PathPrefixToFilterInfo { get; }
        public List<IRawVariableInfo> RawVariableInfos { get; }
    }
}
