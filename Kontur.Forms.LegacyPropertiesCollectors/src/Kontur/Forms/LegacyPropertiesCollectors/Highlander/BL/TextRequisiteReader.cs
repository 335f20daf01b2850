/*
 * Looks up header requisites in "code:value" text lazily. Each Read pulls lines through
 * RequisiteParser only until the requested code appears, and caches every pair it passes so that
 * later reads of earlier codes need no more input. Codes are rewritten by KnownFormatErrors before
 * they are cached and compared. The first code shaped like П followed by 10 to 12 digits ends the
 * header, and after that Read answers only from the cache.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL
{
    internal class TextRequisiteReader
    {
        private readonly RequisiteParser requisiteParser;
        private readonly NameValueCollection requisiteCache = new NameValueCollection();
        /// <summary>
        /// Never reset once set, so after the header ends no further lines are read for any code.
        /// </summary>
        private bool headerEnded;

        public TextRequisiteReader(TextReader content)
        {
            requisiteParser = new RequisiteParser(content);
        }

        public TextRequisiteReader(string content) : this(new StringReader(content))
        {
        }

        public string Read(string requisiteCode)
        {
            if (requisiteCache[requisiteCode] == null && !headerEnded)
            {
                for (var property = requisiteParser.GetNextRequisite(); property != null; property = requisiteParser.GetNextRequisite())
                {
                    if (LooksLikeActivity(property))
                    {
                        // The activity-like line itself is discarded, not cached.
                        headerEnded = true;
                        break;
                    }
                    var fixedCode = KnownFormatErrors.FixFnsFormat(property.Code);

                    // A repeated code overwrites the earlier value, so the later line wins. An
                    // empty value is cached as "" and counts as found.
                    requisiteCache[fixedCode] = property.Value;

                    if (fixedCode == requisiteCode) break;
                }
            }
            // Returns null when the code is absent; every later call for that code retries the
            // remaining header input.
            return requisiteCache[requisiteCode];
        }

        private static bool LooksLikeActivity(Property property)
        {
            return activityRegex.IsMatch(property.Code);
        }

        /// <summary>
        /// Matches the whole code only: "П0000000001" (10 digits) matches, while "П123" and "П"
        /// followed by 13 digits do not.
        /// </summary>
        private static readonly Regex activityRegex = new Regex("^П\\d{10,12}$", RegexOptions.Compiled | RegexOptions.Singleline);
    }
}
