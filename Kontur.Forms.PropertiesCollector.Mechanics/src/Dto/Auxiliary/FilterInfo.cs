/*
 * Keeps a parsed filter operation with the source expression text it came from.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class FilterInfo
    {
        public FilterInfo(IOperation operation, string originalExpression)
        {
            Operation = operation;
            OriginalExpression = originalExpression;
        }

        public IOperation Operation { get; }
        public string OriginalExpression { get; }

        /// <summary>
        /// Spaces become underscores: for example, path a.b with expression x &gt; 1 gives
        /// Filter_a.b/x_&gt;_1.
        /// </summary>
        public static string GetFilterFuncName(string path, string originalExpression) =>
            ($"Filter_{path}/{originalExpression}").Replace(" ", "_");
    }
}
