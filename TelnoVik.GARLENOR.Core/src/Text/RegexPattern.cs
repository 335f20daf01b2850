/*
 * Checks a string against a regular expression and then checks selected named groups of the match
 * against their own patterns. Every constructor funnels into the one that takes a Regex and a
 * group-name-to-pattern dictionary. Check first requires a match, then runs each group's pattern
 * on that group's captured text. Any failure is raised as SatisfyException.
 */
#region

using System.Collections.Generic;
using System.Text.RegularExpressions;

#endregion

namespace TelnoVik.GARLENOR.Core.Text
{
    public class RegexPattern : StringPattern
    {
        public RegexPattern([NotNull] string regexString)
            : this(regexString, new Dictionary<string, StringPattern>())
        {
        }

        public RegexPattern([NotNull] string regexString, RegexOptions options)
            : this(regexString, options, new Dictionary<string, StringPattern>())
        {
        }

        public RegexPattern([NotNull] Regex regex)
            : this(regex, new Dictionary<string, StringPattern>())
        {
        }

        public RegexPattern([NotNull] string regexString, [NotNull] Dictionary<string, StringPattern> nameToCheck)
            : this(regexString, RegexOptions.None, nameToCheck)
        {
        }

        public RegexPattern([NotNull] string regexString, RegexOptions options, [NotNull] Dictionary<string, StringPattern> nameToCheck)
            : this(new Regex(regexString, options), nameToCheck)
        {
        }

        public RegexPattern([NotNull] Regex regex, [NotNull] Dictionary<string, StringPattern> nameToCheck)
        {
            this.regex = regex;
            this.nameToCheck = nameToCheck;
        }

        public override void Check(string testedString)
        {
            // Regex.Match searches the whole string, so an unanchored expression succeeds if any
            // substring matches.
            Match match = regex.Match(testedString);
            if(!match.Success)
                throw new SatisfyException(string.Format("Не совпадает.\nСтрока:{0}<\nШаблон:{1}", FormatText(testedString), FormatText(regex.ToString())));
            foreach(var pair in nameToCheck)
            {
                // A group name that the expression lacks yields a failed group whose Value is
                // empty, so its pattern is checked against an empty string.
                string testedValue = match.Groups[pair.Key].Value;
                try
                {
                    pair.Value.Check(testedValue);
                }
                catch(SatisfyException exception)
                {
                    // The nested failure is kept as the inner exception, and the message names the
                    // group and the rejecting pattern.
                    throw new SatisfyException(string.Format("Значение \"{0}\" поля \"{1}\" не соответствует шаблону \"{2}\".", FormatText(testedValue), pair.Key, pair.Value), exception);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("regex {0}", regex);
        }

        /// <summary>
        /// Prefixes each listed character with a backslash, one character at a time over the whole
        /// text, so the order of escapingCharacters matters.
        /// </summary>
        protected static string EscapeCharacters(string text, string escapingCharacters)
        {
            foreach(var escapingCharacter in escapingCharacters)
                text = text.Replace(escapingCharacter.ToString(), string.Format(@"\{0}", escapingCharacter));
            return text;
        }

        /// <summary>
        /// Backslash comes first, so for example a.b becomes a\.b and the backslashes added for
        /// later characters are not escaped again.
        /// </summary>
        protected static readonly string specialCharacters = @"\^$[]|:(){}+.-*?";
        private readonly Dictionary<string, StringPattern> nameToCheck;
        private readonly Regex regex;
    }
}
