/*
 * Classifies a contact id as Pfr when it is exactly three digits, a hyphen and three digits, e.g.
 * "123-456", and as Fns otherwise.
 */
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public static class LetterContactTypeDetector
    {
        private static readonly Regex patternPfr = new Regex(@"^\d{3}-\d{3}$", RegexOptions.Compiled);

        public static LetterContactType DetectType(string contactId)
        {
            return patternPfr.IsMatch(contactId) ? LetterContactType.Pfr : LetterContactType.Fns;
        }
    }
}
