/*
 * Checks whether two documents of the same runtime type match loosely, property by property
 * through reflection. Per-type name tables, filled once by the static constructor, drop some
 * properties entirely and relax the rules for some AdditionalProperties keys. Strings and TaxPayer
 * names are whitespace-normalized by Replace before comparing. A getter that throws is recorded as
 * a result rather than propagated, so two throwing getters count as equal. ReportingPeriod and
 * AdditionalProperties have their own rules; every other property goes through AccessProperty and
 * object.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fss;
using TelnoVik.Formats.Ion;
using TelnoVik.Formats.Stat;

namespace TelnoVik.Formats
{
    public static class DocumentEqualHelper
    {
        /// <summary>
        /// Per document type, property names skipped in the reflection loop; the same names also
        /// excuse legacy AdditionalProperties entries with that key.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<string>> ignoredProperties;

        /// <summary>
        /// Per document type, AdditionalProperties keys where a legacy null or empty value may
        /// match a missing flash key, and a legacy empty value may match a null flash value.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<string>> ignoredProperties1;

        public static bool FuzzyEqual(IDocument legacyDocument, IDocument flashDocument)
        {
            var legacyType = legacyDocument.GetType();
            var flashType = flashDocument.GetType();
            // Requiring equal types lets the ignore tables looked up from the legacy type apply to
            // both documents and the flash properties be read from either.
            if ((legacyType != flashType)) return false;
            var localIgnoredProperties = GetIgnoredProperties(legacyType);
            var localIgnoredProperties1 = GetIgnoredProperties1(legacyType);
            foreach (var propertyInfo in (from p in flashType.GetProperties() where !localIgnoredProperties.Contains(p.Name) select p))
            {
                if (propertyInfo.Name == "AdditionalProperties")
                {
                    // Flash entries go into a dictionary keyed by Key; on duplicate keys the first
                    // entry wins.
                    var flashAdditional = new Dictionary<string, string>();
                    foreach (var entry in flashDocument.AdditionalProperties ?? new List<PropEntry>())
                    {
                        if (!flashAdditional.ContainsKey(entry.Key))
                            flashAdditional.Add(entry.Key, entry.Value);
                    }

                    // Only legacy values are normalized; flash values are compared as stored. A
                    // missing legacy list acts as empty, so it passes whatever the flash side
                    // holds.
                    var legacyAdditionalEnum = (legacyDocument.AdditionalProperties?.Select(x => new PropEntry(x.Key, Replace(x.Value))) ?? new List<PropEntry>());
                    // The check runs one way: each legacy entry must be ignored, equal to the
                    // flash value, or a relaxed empty match, while keys present only in flash are
                    // never checked. Since && binds tighter than ||, the relaxed case needs the
                    // key in the second table. Example: an FnsDocument with legacy "Okpo" = "" and
                    // no flash "Okpo" passes.
                    var equal = legacyAdditionalEnum.All(p => localIgnoredProperties.Contains(p.Key)
                                                              || (flashAdditional.ContainsKey(p.Key) && flashAdditional[p.Key] == p.Value)
                                                              || localIgnoredProperties1.Contains(p.Key)
                                                              && ((!flashAdditional.ContainsKey(p.Key) && (p.Value == null || p.Value == ""))
                                                                  || (flashAdditional.ContainsKey(p.Key) && flashAdditional[p.Key] == null && p.Value == "")));
                    if (!equal)
                        return false;
                }
                else if (propertyInfo.Name == "ReportingPeriod")
                {
                    var first1 = propertyInfo.GetValue(legacyDocument, null);
                    var second1 = propertyInfo.GetValue(flashDocument, null);
                    var accessResult1 = AccessProperty(legacyDocument, propertyInfo);
                    var accessResult2 = AccessProperty(flashDocument, propertyInfo);

                    // Flash null with legacy set fails outright. Both null, or legacy null with a
                    // flash period whose Begin and End are both DateTime.MinValue, counts as
                    // equal. Otherwise the access results decide.
                    if (second1 == null && first1 != null)
                        return false;

                    if (!((first1 == null && second1 == null)
                          || (first1 == null && ((DatePeriod)second1).Begin == DateTime.MinValue && ((DatePeriod)second1).End == DateTime.MinValue))
                        && !accessResult1.Equals(accessResult2))
                        return false;
                }
                else
                {
                    var accessResult1 = AccessProperty(legacyDocument, propertyInfo);
                    var accessResult2 = AccessProperty(flashDocument, propertyInfo);
                    // The static Equals goes through PropertyAccessResult.Equals, so value
                    // matching depends on the Equals of the property's own type.
                    if (!Equals(accessResult1, accessResult2))
                        return false;
                }
            }

            return true;
        }

        private static HashSet<string> GetIgnoredProperties(Type docType)
        {
            return ignoredProperties.ContainsKey(docType)
                       ? ignoredProperties[docType]
                       : new HashSet<string>();
        }

        private static HashSet<string> GetIgnoredProperties1(Type docType)
        {
            return ignoredProperties1.ContainsKey(docType)
                       ? ignoredProperties1[docType]
                       : new HashSet<string>();
        }

        private static PropertyAccessResult AccessProperty(IDocument document, PropertyInfo propertyInfo)
        {
            try
            {
                // Any exception from the getter ends in the catch and becomes a result with
                // WasException set and a null value.
                var value = propertyInfo.GetValue(document, null);
                var strValue = value as string;
                if (strValue != null)
                    value = Replace(strValue);
                var tpValue = value as TaxPayer;
                // A new TaxPayer is built with FullName and Fio normalized, while Inn and Kpp are
                // copied unchanged.
                if (tpValue != null)
                    value = new TaxPayer(Replace(tpValue.FullName), tpValue.Inn, tpValue.Kpp, Replace(tpValue.Fio));
                return new PropertyAccessResult(false, value);
            }
            catch
            {
                return new PropertyAccessResult(true, null);
            }
        }

        /// <summary>
        /// Turns tabs and each line break ("\r\n", "\n\r", lone "\n" or "\r") into one space, and
        /// leaves null as null. Example: "a\tb\r\nc" becomes "a b c". When both two-character pairs
        /// occur, the one found first is replaced first. If either is absent its index is -1, so
        /// the second branch runs.
        /// </summary>
        private static string Replace(string value)
        {
            var nPosition = value?.IndexOf("\n\r");
            var rnPosition = value?.IndexOf("\r\n");
            if (nPosition < rnPosition && nPosition != null && rnPosition != null)
                return value?.Replace("\t", " ").Replace("\n\r", " ").Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
            return value?.Replace("\t", " ").Replace("\r\n", " ").Replace("\n\r", " ").Replace("\n", " ").Replace("\r", " ");
        }

        /// <summary>
        /// Types missing from either table get a fresh empty set from the getters, so nothing is
        /// ignored for them.
        /// </summary>
        static DocumentEqualHelper()
        {
            ignoredProperties = new Dictionary<Type, HashSet<string>>
                {
                    {typeof(FssDocument), new HashSet<string> {"PeriodCode", "FileName"}},
                    {typeof(StatDocument), new HashSet<string> {"FileName"}},
                    {typeof(FnsDocument), new HashSet<string> {"ReportingPeriodCode", "svPredstRukFio", "ReportingPeriod", "IsLikvidation", "ReportingYear"}},
                    {typeof(IonDocument), new HashSet<string> {"ReportingPeriodCode"}}
                };
            ignoredProperties1 = new Dictionary<Type, HashSet<string>>
                {
                    {typeof(FnsDocument), new HashSet<string> {"BossName", "FioPodp", "FilenameAZ", "FilenamePZ", "FilenameZSHP", "Okpo"}}
                };
        }

        /// <summary>
        /// Pairs a property value with whether reading it threw, so the outcomes of two reads can
        /// be compared as values.
        /// </summary>
        private class PropertyAccessResult : IEquatable<PropertyAccessResult>
        {
            public PropertyAccessResult(bool wasException, object value)
            {
                WasException = wasException;
                Value = value;
            }

            public bool WasException { get; }

            public object Value { get; }

            public bool Equals(PropertyAccessResult other)
            {
                if (other is null)
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                return WasException == other.WasException && Equals(Value, other.Value);
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj.GetType() != GetType())
                    return false;
                return Equals((PropertyAccessResult)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // The hash combines the same two fields that Equals compares, which keeps it
                    // consistent with Equals.
                    return (WasException.GetHashCode() * 397) ^ (Value != null ? Value.GetHashCode() : 0);
                }
            }
        }
    }
}
