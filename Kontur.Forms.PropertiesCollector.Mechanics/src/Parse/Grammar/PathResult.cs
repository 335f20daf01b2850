/*
 * Holds the ordered token list that the grammar visitor produces for a whole path.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class PathResult
    {
        public PathResult(List<TokenResult> tokens)
        {
            Tokens = tokens;
        }

        public List<TokenResult> Tokens { get; }
    }
}
