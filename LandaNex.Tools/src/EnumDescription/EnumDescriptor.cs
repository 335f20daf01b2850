/*
 * Returns the description attached to an enum value through EnumDescriptionAttribute, or an empty
 * string when the value has none. Results are remembered per enum value in one static cache shared
 * by all callers.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.ReflectionHelpers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription
{
    public class EnumDescriptor
    {
        public static string GetEnumDescription(Enum enumObj)
        {
            return cache.Get(enumObj, () => GetUncachedEnumDescription(enumObj));
        }

        public static string GetUncachedEnumDescription(Enum enumObj)
        {
            var attribute = enumObj.FindAttribute<EnumDescriptionAttribute>();
            // A missing attribute and an attribute with an empty description both come back as an
            // empty string, so callers cannot tell them apart.
            if (attribute == null)
                return string.Empty;
            return attribute.Description;
        }

        private static readonly CachedDataRetriever<Enum, string> cache = new CachedDataRetriever<Enum, string>(() => false);
    }
}
