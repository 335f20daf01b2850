/*
 * Export configuration as read from XML: an exportConfig element holds wrapped lists of
 * conditions, file templates and exports. A file template carries a filename format and aliases,
 * and each alias ties a name to a property and may list from/to value conversions. FindAlias and
 * ConvertValueIfNeeded each build a lookup dictionary on their first call and reuse it afterwards.
 * The lists should therefore be fully filled, by deserialization or a constructor, before either
 * method is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    [XmlRoot("exportConfig")]
    public class ExportConfig
    {
        public ExportConfig()
        {
        }

        public ExportConfig(List<Condition> conditions,
                            List<FileTemplate> fileTemplates,
                            List<ExportItem> exports)
        {
            // The lists are stored exactly as given, with no null replacement.
            Conditions = conditions;
            FileTemplates = fileTemplates;
            Exports = exports;
        }

        [XmlArray("conditions")]
        [XmlArrayItem("condition")]
        public List<Condition> Conditions { get; set; }

        [XmlArray("fileTemplates")]
        [XmlArrayItem("fileTemplate")]
        public List<FileTemplate> FileTemplates { get; set; }

        [XmlArray("exports")]
        [XmlArrayItem("export")]
        public List<ExportItem> Exports { get; set; }
    }

    public class FileTemplate
    {
        /// <summary>
        /// Cache built from Aliases on the first FindAlias call and never rebuilt, so aliases added
        /// to or removed from Aliases afterwards are not seen.
        /// </summary>
        private IDictionary<string, Alias> aliasesDictionary;

        [UsedImplicitly]
        public FileTemplate()
        {
        }

        public FileTemplate(string name,
                            List<Alias> aliases,
                            string filenameFormat)
        {
            Name = name;
            Aliases = aliases;
            FilenameFormat = filenameFormat;
        }

        [UsedImplicitly]
        [XmlAttribute("name")]
        public string Name { get; set; }

        [UsedImplicitly]
        [XmlElement("alias")]
        public List<Alias> Aliases { get; set; }

        [UsedImplicitly]
        [XmlElement("filenameFormat")]
        public string FilenameFormat { get; set; }

        [CanBeNull]
        public Alias FindAlias(string propertyAliasName)
        {
            if(aliasesDictionary == null)
            {
                // ToDictionary keyed by Alias.Name throws ArgumentException when two aliases share
                // a name and ArgumentNullException when Aliases is null. These errors surface on
                // the first lookup, not when the configuration is loaded.
                aliasesDictionary = Aliases.ToDictionary(a => a.Name);
            }
            Alias alias;
            // A name with no alias leaves alias null, and that null is returned. For example, with
            // only 'inn' defined, looking up 'date' gives null.
            aliasesDictionary.TryGetValue(propertyAliasName, out alias);
            return alias;
        }
    }

    public class Alias
    {
        private IDictionary<string, ValueConversion> conversationsDictionary;

        /// <summary>
        /// Starts with an empty conversion list, so ConvertValueIfNeeded passes values through
        /// unchanged instead of failing on a null list.
        /// </summary>
        public Alias(string name,
                     string property)
            : this(name,
                   property,
                   new List<ValueConversion>())
        {
        }

        public Alias(string name,
                     string property,
                     List<ValueConversion> valueConversions)
        {
            Name = name;
            Property = property;
            ValueConversions = valueConversions;
        }

        [UsedImplicitly]
        public Alias()
        {
        }

        [UsedImplicitly]
        [XmlAttribute("name")]
        public string Name { get; set; }

        [UsedImplicitly]
        [XmlAttribute("property")]
        public string Property { get; set; }

        [UsedImplicitly]
        [XmlArray("valueConversions")]
        [XmlArrayItem("convert")]
        public List<ValueConversion> ValueConversions { get; set; }

        /// <summary>
        /// Returns the To of the conversion whose From equals value, otherwise value itself. With
        /// one conversion from 'Y' to 'Yes', 'Y' gives 'Yes' and 'N' gives 'N'.
        /// </summary>
        public string ConvertValueIfNeeded(string value)
        {
            if(conversationsDictionary == null)
            {
                // Two conversions with the same From make this throw ArgumentException, and a null
                // ValueConversions throws ArgumentNullException.
                conversationsDictionary = ValueConversions.ToDictionary(conversion => conversion.From);
            }
            ValueConversion valueConversion;
            // The match is case-sensitive, and a null value makes TryGetValue throw
            // ArgumentNullException.
            if(!conversationsDictionary.TryGetValue(value, out valueConversion))
            {
                return value;
            }
            return valueConversion.To;
        }
    }

    public class ValueConversion
    {
        [UsedImplicitly]
        public ValueConversion()
        {
        }

        public ValueConversion(string @from,
                               string to)
        {
            From = @from;
            To = to;
        }

        [UsedImplicitly]
        [XmlAttribute("from")]
        public string From { get; set; }

        [UsedImplicitly]
        [XmlAttribute("to")]
        public string To { get; set; }
    }
}
