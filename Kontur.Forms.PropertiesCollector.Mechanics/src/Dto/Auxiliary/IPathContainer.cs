/*
 * Groups a path with the filter info for each path prefix and the raw variables read under that
 * path.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface IPathContainer
    {
        string Path { get; }
        Dictionary<string, FilterInfo> PathPrefixToFilterInfo { get; }
        List<IRawVariableInfo> RawVariableInfos { get; }
    }
}
