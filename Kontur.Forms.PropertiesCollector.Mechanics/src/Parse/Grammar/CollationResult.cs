/*
 * Wraps a list of element name strings; the constructor stores the list reference it receives,
 * with no null check.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class CollationResult
    {
        public CollationResult(List<string> elNameResults)
        {
            ElNameResults = elNameResults;
        }

        public List<string> ElNameResults { get; set; }
    }
}
