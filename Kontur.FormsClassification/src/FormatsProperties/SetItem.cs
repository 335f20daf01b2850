namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// One item of a custom named set: the element's attributes. Items with the same "name"
    /// attribute are one item, so a set that extends another overrides it by name.
    /// </summary>
    public class SetItem : IEquatable<SetItem>, ICloneable, IInitableFromXml, IEqualizeable<SetItem>
    {
        public Dictionary<string, string> Attributes { get; private set; } = new Dictionary<string, string>();

        public void Init(XmlElement element)
        {
            foreach (XmlAttribute attribute in element.Attributes)
                Attributes[attribute.LocalName] = attribute.Value;
        }

        public bool Equals(SetItem other)
        {
            if (other == null) return false;
            Attributes.TryGetValue("name", out var name);
            other.Attributes.TryGetValue("name", out var otherName);
            return name == otherName;
        }

        public object Clone()
        {
            return new SetItem { Attributes = new Dictionary<string, string>(Attributes) };
        }

        public void Equalize(SetItem instance)
        {
            foreach (var pair in instance.Attributes)
                Attributes[pair.Key] = pair.Value;
        }
    }
}
