namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Xml;

    /// <summary>
    /// Where one property (period, year, correction ...) of a format lies in its XML document: an
    /// XPath from the root, the path inside the document element and the format of its value.
    /// </summary>
    public class FormatProperty : IEquatable<FormatProperty>, ICloneable, IInitableFromXml, IEqualizeable<FormatProperty>
    {
        public string Name { get; private set; }

        public string Path { get; private set; }

        public string InnerPath { get; private set; }

        public string FormatName { get; private set; }

        public void Init(XmlElement element)
        {
            Name = element.GetAttribute("name");
            Path = element.GetAttribute("path");
            InnerPath = element.GetAttribute("inner-path");
            FormatName = element.GetAttribute("format");
        }

        /// <summary>
        /// Null when the document has no such node.
        /// </summary>
        public string Read(XmlDocument document)
        {
            if (string.IsNullOrEmpty(Path)) return null;
            var node = document.SelectSingleNode(Path);
            if (node == null) return null;
            return node is XmlElement ? node.InnerText : node.Value;
        }

        /// <summary>
        /// Sets the node's value; a missing attribute is added to its element when that exists.
        /// </summary>
        public void Write(XmlDocument document, string value)
        {
            if (string.IsNullOrEmpty(Path)) return;
            var node = document.SelectSingleNode(Path);
            if (node is XmlElement)
                node.InnerText = value;
            else if (node != null)
                node.Value = value;
            else
            {
                var slash = Path.LastIndexOf('/');
                if (slash <= 0 || Path[slash + 1] != '@') return;
                if (document.SelectSingleNode(Path.Substring(0, slash)) is XmlElement parent)
                    parent.SetAttribute(Path.Substring(slash + 2), value);
            }
        }

        public bool Equals(FormatProperty other)
        {
            return other != null && Name == other.Name;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public void Equalize(FormatProperty instance)
        {
            Name = instance.Name;
            Path = instance.Path;
            InnerPath = instance.InnerPath;
            FormatName = instance.FormatName;
        }
    }
}
