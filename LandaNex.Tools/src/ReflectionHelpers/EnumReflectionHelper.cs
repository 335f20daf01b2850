/*
 * Links enum members to custom attributes on their fields in both directions: from a value to its
 * attribute, and from an attribute predicate back to the first member whose attribute matches.
 * Both directions look only at the first custom attribute of each field.
 */
using System;
using System.Reflection;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ReflectionHelpers
{
    public static class EnumReflectionHelper
    {
        [CanBeNull]
        public static TAttribute FindAttribute<TAttribute>(this Enum enumValue)
            where TAttribute : Attribute
        {
            // The field is found by the value's name, so a value with no single named member, such
            // as an undefined number, finds no field and returns null.
            var field = enumValue.GetType().GetField(enumValue.ToString());
            if (field == null)
                return null;
            var attributes = field.GetCustomAttributes(false);
            if (attributes.Length == 0)
                return null;
            // If the first attribute is of another type, the result is null even when a TAttribute
            // follows it.
            return attributes[0] as TAttribute;
        }

        [CanBeNull]
        public static TEnum FindEnum<TEnum, TAttribute>(Predicate<TAttribute> attrPredicate, TEnum defaultValue)
            where TAttribute : Attribute
        {
            // TEnum has no enum constraint, so non-enum types are rejected here at run time.
            if (!typeof(TEnum).IsEnum)
                throw new ArgumentOutOfRangeException();
            foreach (var fieldInfo in typeof(TEnum).GetFields())
            {
                var attributes = fieldInfo.GetCustomAttributes(false);
                if (attributes.Length == 0)
                    continue;
                var customAttribute = attributes[0] as TAttribute;
                if (customAttribute != null && attrPredicate(customAttribute))
                    return (TEnum)Enum.Parse(typeof(TEnum), fieldInfo.Name);
            }
            return defaultValue;
        }
    }
}
