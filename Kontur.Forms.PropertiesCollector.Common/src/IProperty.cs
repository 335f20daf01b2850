namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// One collected property: its name, its value as text and an optional description.
    /// </summary>
    public interface IProperty
    {
        string Key { get; }
        string Value { get; }
        string Description { get; }
    }
}
