/*
 * Turns plain strings into a disjunction pattern, wrapping each string as a ConstantStringPattern
 * before passing the list to the DisjunctionPattern base constructor.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Core.Text
{
    public class ConstantsDisjunctionPattern : DisjunctionPattern
    {
        public ConstantsDisjunctionPattern(IEnumerable<string> constantPatternsTexts)
            : base(MakePatterns(constantPatternsTexts))
        {
        }

        public ConstantsDisjunctionPattern(params string[] constantPatternsTexts)
            : base(MakePatterns(constantPatternsTexts))
        {
        }

        private static IEnumerable<StringPattern> MakePatterns(IEnumerable<string> constantPatternsTexts)
        {
            // The list is filled eagerly, so the source sequence is enumerated exactly once,
            // during construction; an empty input yields an empty list.
            var constantPatterns = new List<StringPattern>();
            foreach(var constantPatternText in constantPatternsTexts)
                constantPatterns.Add(new ConstantStringPattern(constantPatternText));
            return constantPatterns;
        }
    }
}
