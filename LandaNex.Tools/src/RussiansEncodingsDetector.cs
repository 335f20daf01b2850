using System.Linq;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// Tells Cyrillic text in code page 1251 from text in code page 866 by how many of the most
    /// frequent Russian letters each reading gives. Text with no such letters in either reading
    /// counts as 1251.
    /// </summary>
    public class RussiansEncodingsDetector
    {
        public Encoding DetectEncoding(byte[] content)
        {
            var score1251 = CountFrequentLetters(RussianEncodings.Enc1251.GetString(content));
            var score866 = CountFrequentLetters(RussianEncodings.Enc866.GetString(content));
            return score866 > score1251 ? RussianEncodings.Enc866 : RussianEncodings.Enc1251;
        }

        private static int CountFrequentLetters(string text)
        {
            return text.Count(c => frequentLetters.IndexOf(char.ToLowerInvariant(c)) >= 0);
        }

        private const string frequentLetters = "оеаинтсрвлкмдпуяыьгзбчйхжшюцщэфъё";
    }
}
