/*
 * Reads requisites lazily from the header of a text document. On a lookup miss, Read pulls
 * requisites from RequisiteParser and caches each one under its name after KnownFormatErrors
 * corrects it. It stops at the requested name, at the end of input, or at the first code that
 * looks like an activity line; after an activity line, no more input is ever read.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    internal class TextRequisiteReader : IRequisitesReader
    {
        private readonly RequisiteParser requisiteParser;
        private readonly NameValueCollection requisiteCache = new NameValueCollection();
        private bool headerEnded;
        /// <summary>
        /// Matches П followed by 10 to 12 digits; such a code ends the header, and that line itself
        /// is not cached.
        /// </summary>
        private static readonly Regex activityRegex = new Regex("^П\\d{10,12}$", RegexOptions.Compiled | RegexOptions.Singleline);

        public TextRequisiteReader(TextReader content)
        {
            requisiteParser = new RequisiteParser(content);
        }

        public TextRequisiteReader(string content)
            : this(new StringReader(content))
        {
        }

        public string Read(string requisiteCode)
        {
            if(requisiteCache[requisiteCode] == null && !headerEnded)
            {
                var requisite = requisiteParser.GetNextRequisite();
                while(requisite != null)
                {
                    if(LooksLikeActivity(requisite))
                    {
                        headerEnded = true;
                        break;
                    }

                    var sourceRequisiteCode = requisite.Code;
                    var fixedRequisiteCode = KnownFormatErrors.FixFnsFormat(sourceRequisiteCode);
                    // A repeated name overwrites the cached value, so the last one read before the
                    // lookup wins.
                    requisiteCache[fixedRequisiteCode] = requisite.Value;
                    if(fixedRequisiteCode == requisiteCode)
                        break;

                    requisite = requisiteParser.GetNextRequisite();
                }
            }
            return requisiteCache[requisiteCode];
        }

        private static bool LooksLikeActivity(Requisite requisite)
        {
            return activityRegex.IsMatch(requisite.Code);
        }
    }
}
