/*
 * Carries everything the emitters need for one variable: its name and path, its operation, the
 * filter function names, the aggregates that consume it, and the generated fields holding its
 * current value and its parent count.
 */
using System.Collections.Generic;
using System.Reflection;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class FieldsContainer
    {
        /// <summary>
        /// A public readonly field rather than a property. The list itself is shared and can still
        /// be changed.
        /// </summary>
        public readonly List<AggrInfo> AggrInfos;
        public FieldsContainer(string varName, string varPath, FieldInfo currentFieldInfo, List<string> filterFunctionNames, FieldInfo countParentFieldInfo, List<AggrInfo> aggrInfos, IOperation operation)
        {
            CurrentFieldInfo = currentFieldInfo;
            VarName = varName;
            VarPath = varPath;
            FilterFunctionNames = filterFunctionNames;
            CountParentFieldInfo = countParentFieldInfo;
            Operation = operation;
            AggrInfos = aggrInfos;
        }

        public string VarName { get; }
        public string VarPath { get; }
        public IOperation Operation { get; }
        /// <summary>
        /// Both aggregate emitters load this field from this to get the value being folded in.
        /// </summary>
        public FieldInfo CurrentFieldInfo { get; }
        /// <summary>
        /// FirstAggrEmitter reads this as decimal? and compares it with one.
        /// </summary>
        public FieldInfo CountParentFieldInfo { get; }
        public List<string> FilterFunctionNames { get; }
    }
}
