using System.Text.RegularExpressions;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class StringUtils
    {
        /// <summary>
        /// The value of the named group of the first match of the regex in the input, or defaultValue
        /// when the regex does not match.
        /// </summary>
        public static string MatchString([NotNull] Regex regex, [NotNull] string groupName, [NotNull] string input, string defaultValue = "")
        {
            var match = regex.Match(input);
            return match.Success ? match.Groups[groupName].Value : defaultValue;
        }
    }
}
