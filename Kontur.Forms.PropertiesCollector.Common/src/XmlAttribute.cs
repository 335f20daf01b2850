/*
 * An immutable name and value pair that TreeNode builds for each attribute it passes on.
 */
namespace Kontur.Forms.PropertiesCollector.Common
{
    internal class XmlAttribute : IAttribute
    {
        public XmlAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
