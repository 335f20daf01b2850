/*
 * An immutable IProperty that keeps its key, value and description as given. Its text is "key =
 * value", without the description.
 */
namespace Kontur.Forms.PropertiesCollector.Common
{
    public class Property : IProperty
    {
        public Property(string key, string value, string description)
        {
            Key = key;
            Value = value;
            Description = description;
        }

        public string Key { get; }
        public string Value { get; }
        public string Description { get; }

        public override string ToString() => Key + " = " + Value;
    }
}
