namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// An attribute of the element being read: its local name and value.
    /// </summary>
    public interface IAttribute
    {
        string Name { get; }
        string Value { get; }
    }
}
