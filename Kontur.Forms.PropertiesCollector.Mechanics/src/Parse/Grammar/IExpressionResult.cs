namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    /// <summary>
    /// A node of a filter expression: an operation over operands or a terminal.
    /// </summary>
    internal interface IExpressionResult
    {
    }
}
