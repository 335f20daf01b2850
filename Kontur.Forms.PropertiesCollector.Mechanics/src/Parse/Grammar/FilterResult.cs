/*
 * Pairs an expression result with a string kept as OriginalExpression; both are set once in the
 * constructor and are read-only afterwards.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class FilterResult
    {
        public FilterResult(IExpressionResult expression, string originalExpression)
        {
            Expression = expression;
            OriginalExpression = originalExpression;
        }

        public IExpressionResult Expression { get; }
        public string OriginalExpression { get; }
    }
}
