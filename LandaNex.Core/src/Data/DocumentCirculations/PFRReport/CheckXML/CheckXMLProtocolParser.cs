/*
 * Reads the error and warning counts out of a check protocol given as bytes, decoding it with
 * Tools.RussianEncodings.Enc1251 and taking each count from the one table cell whose id is errors
 * or warnings. If only one count is found, the other becomes 0; if neither is found, both stay
 * null.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.CheckXML
{
    internal class CheckXMLProtocolParser
    {
        /// <summary>
        /// Needs a space after td, then captures the first digit run in the cell as value, and the
        /// rest of the cell must hold no digits; e.g. a cell reading "total: 3" gives 3, while "row
        /// 2: 3" matches nothing.
        /// </summary>
        private const string checkXMLProtocolErrorsPattern = "<td [^>]*id=\"errors\"[^>]*>[^\\d]*(?<value>\\d+)[^\\d]*</td>";
        private const string checkXMLProtocolWarningsPattern = "<td [^>]*id=\"warnings\"[^>]*>[^\\d]*(?<value>\\d+)[^\\d]*</td>";

        public CheckXMLProtocolParser([NotNull] byte[] content)
            : this(content,
                   checkXMLProtocolErrorsPattern,
                   checkXMLProtocolWarningsPattern)
        {
        }

        public CheckXMLProtocolParser([NotNull] byte[] content, [NotNull] string errorsPattern, [NotNull] string warningsPattern)
        {
            if(content == null)
                throw new ArgumentNullException("content");

            Errors = GetValue(content, errorsPattern);
            Warnings = GetValue(content, warningsPattern);

            if(Errors != null && Warnings == null)
                Warnings = 0;
            if(Errors == null && Warnings != null)
                Errors = 0;
        }

        public int? Warnings { get; private set; }
        public int? Errors { get; private set; }

        [CanBeNull]
        private static int? GetValue([NotNull] byte[] protocolContent, [NotNull] string pattern)
        {
            var str = Tools.RussianEncodings.Enc1251.GetString(protocolContent);
            var regularExpression = new Regex(pattern, RegexOptions.IgnoreCase);
            var mathes = regularExpression.Matches(str);

            // No match, or more than one, gives null. A digit run beyond the int range makes
            // Convert.ToInt32 throw OverflowException.
            return mathes.Count == 1 ? Convert.ToInt32(mathes[0].Groups["value"].Value) : (int?)null;
        }
    }
}
