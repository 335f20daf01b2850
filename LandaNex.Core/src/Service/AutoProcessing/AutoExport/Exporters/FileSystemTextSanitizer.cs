/*
 * Replaces every character that the platform reports as invalid in file names with an underscore
 * and keeps every other character, so exported text can be used inside a file name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
    public class FileSystemTextSanitizer : ITextSanitizer
    {
        public string Sanitize(string originalText)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(originalText))
                return originalText;

            var sb = new StringBuilder(originalText.Length);
            foreach (var ch in originalText)
                sb.Append(charSubstitutions.ContainsKey(ch) ? charSubstitutions[ch] : ch);
            return sb.ToString();
        }

        /// <summary>
        /// Built once from Path.GetInvalidFileNameChars; each invalid character maps to '_'.
        /// </summary>
        private static readonly Dictionary<char, char> charSubstitutions = Path.GetInvalidFileNameChars().ToDictionary(key => key, ch => '_');
    }
}
