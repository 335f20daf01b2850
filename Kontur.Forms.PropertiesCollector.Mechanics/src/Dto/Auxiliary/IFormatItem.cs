namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    /// <summary>
    /// A part of a format template: literal text or a placeholder.
    /// </summary>
    internal interface IFormatItem
    {
    }
}
