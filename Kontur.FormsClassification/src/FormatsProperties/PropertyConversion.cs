/*
 * Stores one name/code/value conversion read from XML attributes. Lookups can match by name alone,
 * by name and code to find the stored value, or by name and value to find the code. It also
 * supports equality, cloning and overwriting, as used for extendable sets.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Xml;

    /// <summary>
    /// One conversion of a property: the internal code (e.g. "0-10-1" for a period) and the value the
    /// format stores for it, with an optional description for people.
    /// </summary>
    public class PropertyConversion : IEquatable<PropertyConversion>, ICloneable, IInitableFromXml, IEqualizeable<PropertyConversion>
    {
        public string Name { get; private set; }

        public string Code { get; private set; }

        public string Value { get; private set; }

        public string UserFriendlyDescription { get; private set; }

        /// <summary>
        /// GetAttribute returns an empty string rather than null for a missing attribute, so an
        /// absent code or value compares equal to "".
        /// </summary>
        public void Init(XmlElement element)
        {
            Name = element.GetAttribute("name");
            Code = element.GetAttribute("code");
            Value = element.GetAttribute("value");
            UserFriendlyDescription = element.GetAttribute("description");
        }

        public bool MatchName(string name)
        {
            return Name == name;
        }

        /// <summary>
        /// This match is used for going from an internal code to the format's value.
        /// </summary>
        public bool MatchNameCode(string name, string code)
        {
            return Name == name && Code == code;
        }

        /// <summary>
        /// This match is the reverse, going from the format's value to the code.
        /// </summary>
        public bool MatchNameValue(string name, string value)
        {
            return Name == name && Value == value;
        }

        public bool Equals(PropertyConversion other)
        {
            // The description is ignored, so two conversions that differ only in their description
            // are equal.
            return other != null && Name == other.Name && Code == other.Code && Value == other.Value;
        }

        public object Clone()
        {
            // All four members are immutable strings, so the shallow copy behaves as an
            // independent one.
            return MemberwiseClone();
        }

        public void Equalize(PropertyConversion instance)
        {
            // This overwrites all four members, including the description that Equals ignores.
            Name = instance.Name;
            Code = instance.Code;
            Value = instance.Value;
            UserFriendlyDescription = instance.UserFriendlyDescription;
        }
    }
}
