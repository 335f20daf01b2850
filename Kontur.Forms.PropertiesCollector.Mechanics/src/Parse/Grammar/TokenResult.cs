/*
 * One path segment: its name, plus an optional filter and an optional collation, each null when
 * the segment has none.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class TokenResult
    {
        public TokenResult(string name, FilterResult filter, CollationResult collation)
        {
            Name = name;
            Filter = filter;
            Collation = collation;
        }

        public string Name { get; }
        
        public FilterResult Filter { get; }

        public CollationResult Collation { get; }
    }
}
