/*
 * Maps between property codes and property values inside named conversion sets that the base class
 * builds from an XML element. Every lookup fetches a set's items with GetSetItems, then filters
 * them with MatchNameCode to go from code to value, or with MatchNameValue to go from value to
 * code. Single lookups use FindLast, so a later item in a set overrides an earlier one. List
 * lookups return every match in set order. When GetSetItems returns null, each method falls back
 * to null, an empty list, "0-0-0" or the input passed through unchanged.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    public class PropertyConversionsSet : SetOfExtendableSets<PropertyConversion>
    {
        public PropertyConversionsSet(XmlElement element)
            : base(element)
        {
        }

        /// <summary>
        /// Returns null when no conversion matches.
        /// </summary>
        public string GetValueForCode(string setName, PropertyEnum property, string propertyCode)
        {
            var source = GetConversionForCode(setName, property, propertyCode);
            return source?.Value;
        }

        /// <summary>
        /// Unlike GetValueForCode, this returns all matching values in set order rather than only
        /// the last one. It gives an empty list instead of null when the set has no items.
        /// </summary>
        public List<string> GetValuesForCode(string setName, PropertyEnum property, string propertyCode)
        {
            var conversions = GetConversionsForCode(setName, property, propertyCode);
            return conversions?.Select(c => c.Value).ToList() ?? new List<string>();
        }

        public string GetCodeForValue(string setName, PropertyEnum property, string propertyValue)
        {
            var conversion = GetConversionForValue(setName, property, propertyValue);
            // "0-0-0" is the code for an unmatched value; callers treat it as no period.
            return conversion == null ? "0-0-0" : conversion.Code;
        }

        /// <summary>
        /// Gives every code whose value matches, in set order, and an empty list rather than null
        /// when nothing is found.
        /// </summary>
        public List<string> GetCodesForValue(string setName, PropertyEnum property, string propertyValue)
        {
            List<PropertyConversion> items = GetSetItems(setName);
            string propertyName = property.ToString().ToLower();
            List<string> result = items?.Where(c => c.MatchNameValue(propertyName, propertyValue)).Select(c => c.Code).ToList();
            return result ?? new List<string>();
        }

        /// <summary>
        /// Returns false both when no conversion matches and when the matching conversion has an
        /// empty description.
        /// </summary>
        public bool TryGetUserFriendlyDescriptionForPropertyValue(string setName, PropertyEnum property, string propertyValue, out string description)
        {
            var pc = GetConversionForValue(setName, property, propertyValue);
            description = pc == null ? String.Empty : pc.UserFriendlyDescription;
            return !String.IsNullOrEmpty(description);
        }

        /// <summary>
        /// Each pair's key goes to MatchNameCode exactly as given, without the lowercasing that the
        /// enum-based lookups apply. The result has one entry per input pair, in the same order.
        /// </summary>
        public List<string> GetValuesForAllCodes(string setName, List<KeyValuePair<string,string>> propertiesCodes)
        {
            var result = new List<string>();
            var items = GetSetItems(setName);
            foreach (var property in propertiesCodes)
            {
                // The last matching item wins, so later entries in a set override earlier ones.
                // Unmatched codes pass through unchanged.
                PropertyConversion propertyConversion = items == null ? null : items.FindLast(c => c.MatchNameCode(property.Key, property.Value));
                result.Add(propertyConversion == null ? property.Value : propertyConversion.Value);
            }
            return result;
        }

        public List<string> GetCodesForAllValues(string setName, List<KeyValuePair<string, string>> propertiesValues)
        {
            var result = new List<string>();
            var items = GetSetItems(setName);
            foreach (var property in propertiesValues)
            {
                PropertyConversion propertyConversion = items == null ? null : items.FindLast(c => c.MatchNameValue(property.Key, property.Value));
                // Unmatched values pass through as their own code.
                result.Add(propertyConversion == null ? property.Value : propertyConversion.Code);
            }
            return result;
        }

        private PropertyConversion GetConversionForCode(string setName, PropertyEnum property, string propertyCode)
        {
            List<PropertyConversion> items = GetSetItems(setName);
            // The property is matched by its lowercased enum name, so PropertyEnum.Period is
            // looked up as "period".
            string propertyName = property.ToString().ToLower();
            return items?.FindLast(c => c.MatchNameCode(propertyName, propertyCode));
        }

        private List<PropertyConversion> GetConversionsForCode(string setName, PropertyEnum property, string propertyCode)
        {
            List<PropertyConversion> items = GetSetItems(setName);
            string propertyName = property.ToString().ToLower();
            // Where keeps every match in set order. This differs from GetConversionForCode, which
            // keeps only the last match.
            return items == null ? null : items.Where(c => c.MatchNameCode(propertyName, propertyCode)).ToList();
        }

        private PropertyConversion GetConversionForValue(string setName, PropertyEnum property, string propertyValue)
        {
            List<PropertyConversion> items = GetSetItems(setName);
            string propertyName = property.ToString().ToLower();
            return items == null ? null : items.FindLast(c => c.MatchNameValue(propertyName, propertyValue));
        }
    }
}
