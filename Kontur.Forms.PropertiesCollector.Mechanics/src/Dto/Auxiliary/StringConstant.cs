namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    /// <summary>
    /// A format item of literal text, copied as it is.
    /// </summary>
    internal class StringConstant : IFormatItem
    {
        public StringConstant(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
