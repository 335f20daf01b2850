/*
 * A classification entry with its attributes, its format properties and, for formats, variant ids
 * or, for parent forms, attached forms. Format property values are parsed once at construction
 * into sets of allowed strings. A file's properties match when every form key, except "version" in
 * group 4, is present with one of the allowed values.
 */
using System;
using System.Collections.Generic;
using Kontur.FormsClassification.Tools;

namespace Kontur.FormsClassification
{
    public class Form
    {
        private readonly Dictionary<string, FormatPropertyValue> matchableFormatProperties;

        public Form(int id, Attributes properties, Attributes formatProperties,
            List<int> variants = null, List<Form> attachments = null)
        {
            Id = id;
            Properties = properties;
            FormatProperties = formatProperties;
            Variants = variants;
            Attachments = attachments;
            // Null format properties leave the map null, which both match methods treat as
            // matching nothing.
            matchableFormatProperties = FormatProperties == null
                ? null
                : ConvertToMatchableProperties(FormatProperties);
        }

        private Form(int id, Attributes properties, Attributes formatProperties,
            Dictionary<string, FormatPropertyValue> matchableFormatProperties,
            List<int> variants = null, List<Form> attachments = null)
            : this(id, properties, formatProperties, variants, attachments)
        {
            // Runs after the chained constructor, so the given map replaces the one just built and
            // the copy shares the original's parsed values.
            this.matchableFormatProperties = matchableFormatProperties;
        }

        public Attributes Properties { get; }

        public Attributes FormatProperties { get; }

        public List<int> Variants { get; }

        public List<Form> Attachments { get; }

        public string Name => Properties["name"];

        /// <summary>
        /// Falls back to the full name when shortName is absent or stored as null.
        /// </summary>
        public string ShortName => Properties["shortName"] ?? Properties["name"];

        public int Id { get; }

        public int GroupId => IdHelperCore.GetGroupId(Id);

        public int FormatId => IdHelperCore.GetFormatId(Id);

        public int VariantId => IdHelperCore.GetVariantId(Id);

        public Form WithAttachments(List<Form> attachments) =>
            new Form(Id, Properties, FormatProperties, matchableFormatProperties, Variants, attachments);

        public bool MatchWithAllFormatProperties(Dictionary<string, string> p)
        {
            if (matchableFormatProperties == null || matchableFormatProperties.Count == 0)
                return false;

            foreach (var key in matchableFormatProperties.Keys)
                if (GroupId != 4 || key != "version")
                    if (!p.ContainsKey(key) || !matchableFormatProperties[key].Match(p[key]))
                        return false;
            return true;
        }

        /// <summary>
        /// Lazily yields the form keys whose values the file's properties match;
        /// FormatPropertiesFormFinder counts them to rank full matches.
        /// </summary>
        public IEnumerable<string> GetMatchedPropertiesKeys(Dictionary<string, string> fileProperties)
        {
            if (matchableFormatProperties == null || matchableFormatProperties.Count == 0) yield break;

            foreach (var key in matchableFormatProperties.Keys)
                if (GroupId != 4 || key != "version")
                    if (fileProperties.ContainsKey(key) && matchableFormatProperties[key].Match(fileProperties[key]))
                        yield return key;
        }

        private static Dictionary<string, FormatPropertyValue> ConvertToMatchableProperties(Attributes formatProperties)
        {
            var result = new Dictionary<string, FormatPropertyValue>();
            foreach (var pair in formatProperties) result[pair.Key] = FormatPropertyValue.Parse(pair.Value);

            return result;
        }

        private class FormatPropertyValue
        {
            private static readonly char[] multipleValuesSeparators = {',', ';'};

            private readonly HashSet<string> values;

            private FormatPropertyValue(HashSet<string> values)
            {
                this.values = values;
            }

            /// <summary>
            /// Exact, case-sensitive comparison with no trimming: the stored value "1.0;2.0" gives
            /// {"1.0", "2.0"}, so "2.0" matches and "2" does not, while "A, B" gives {"A", " B"},
            /// so "B" does not match.
            /// </summary>
            public bool Match(string value) => values.Contains(value);

            public static FormatPropertyValue Parse(string value)
            {
                var splittedValues = value.Split(multipleValuesSeparators);
                var set = new HashSet<string>(splittedValues);
                return new FormatPropertyValue(set);
            }
        }
    }
}
