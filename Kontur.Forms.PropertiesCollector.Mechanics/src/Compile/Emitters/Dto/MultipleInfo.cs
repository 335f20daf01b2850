/*
 * Collects, for one path prefix, the field containers, the fields to clear with their paths, the
 * field defaults and the index fields. It also derives the names of the methods generated for that
 * prefix.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class MultipleInfo
    {
        public MultipleInfo(string pathPrefix)
        {
            PathPrefix = pathPrefix;
        }

        public List<FieldsContainer> FieldsContainers { get; } = new List<FieldsContainer>();
        public List<(FieldInfo FieldInfo, string Path)> FieldsForClear { get; } = new List<(FieldInfo, string)>();
        public List<(FieldInfo FieldInfo, decimal? DefaultValue)> FieldDefaults { get; } = new List<(FieldInfo, decimal?)>();
        /// <summary>
        /// A public mutable field, unlike the read-only properties around it.
        /// </summary>
        public List<FieldInfo> IndexFieldInfos = new List<FieldInfo>();
        public string PathPrefix { get; }
        /// <summary>
        /// The method names are built by concatenation: a prefix "p" gives "Clear_p",
        /// "Count_Aggregate_p" and "CountStartInc_p". Two MultipleInfo objects with the same prefix
        /// therefore produce the same names.
        /// </summary>
        public string ClearMethodName => "Clear_" + PathPrefix;
        public string CountAndAggregateMethodName => "Count_Aggregate_" + PathPrefix;
        public string CountStartIncMethodName => "CountStartInc_" + PathPrefix;

        public void TryAddFieldForClear(FieldInfo field, string varPath)
        {
            // A null field is skipped silently, so callers can pass optional fields without
            // checking them first.
            if(field != null) FieldsForClear.Add((field, varPath));
        }

        public void TryAddFieldDefault(FieldInfo field, decimal? defaultValue)
        {
            if (field != null) FieldDefaults.Add((field, defaultValue));
        }
    }
}
