/*
 * A leaf of a filter expression tree, holding an operand's raw source text such as a name.
 */
using System.Diagnostics;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    [DebuggerDisplay("Name='{Name}'")]
    internal class TerminalExpressionResult : IExpressionResult
    {
        public TerminalExpressionResult(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
