/*
 * Base for IdFile string parsers whose layout is set by the regex a subclass passes in. The regex
 * must define the named groups read in DoParse; any group it lacks reads as an empty string.
 * IsMatch guards every parse, and DoParse runs the match again to pull the groups. TryParse and
 * Parse both return null results on a non-match, but only TryParse also absorbs an
 * ArgumentException from building the IdFile.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.Tools
{
    internal abstract class IdFileParser : IIdFileParser
    {
        protected readonly Regex m;

        public abstract string ToString(IdFile idFile);

        protected IdFileParser(Regex idFileRegex)
        {
            m = idFileRegex;
        }

        public virtual bool TryParse(string idFile, out IdFile result)
        {
            result = null;
            if(!IsMatch(idFile))
                return false;

            try
            {
                result = DoParse(idFile);
            }
            catch(ArgumentException)
            {
                return false;
            }
            return true;
        }

        public virtual bool IsMatch(string idFile)
        {
            // Regex.Match throws on null, so null is reported as no match.
            if(idFile == null)
                return false;

            var match = m.Match(idFile);
            return match.Success;
        }

        public virtual IdFile Parse(string idFile)
        {
            // Parse returns null for bad input, but exceptions from DoParse still reach the
            // caller.
            if(idFile == null)
                return null;
            if(!IsMatch(idFile))
                return null;

            return DoParse(idFile);
        }

        protected IdFile DoParse(string idFile)
        {
            var match = m.Match(idFile);
            var prefix = match.Groups["prefix"].Value;
            var k = match.Groups["K"].Value;
            var a = match.Groups["A"].Value;
            var senderId = match.Groups["senderId"].Value;
            string senderInn, senderKpp;
            // A 19-character sender id is split as 10 for INN and 9 for KPP, e.g.
            // 1234567890123456789 gives 1234567890 and 123456789; any other length stays whole as
            // INN with an empty KPP.
            if(senderId.Length == 19)
            {
                senderInn = senderId.Substring(0, 10);
                senderKpp = senderId.Substring(10, 9);
            }
            else
            {
                senderInn = senderId;
                senderKpp = "";
            }
            var date = match.Groups["date"].Value;
            var g = match.Groups["guid"].Value;
            var gr = match.Groups["guidRepeat"].Value;
            // The parser passes itself so the IdFile carries the layout it came from.
            return new IdFile(prefix, a, k, senderInn, senderKpp, date, g, gr, this);
        }
    }
}
