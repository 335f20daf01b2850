/*
 * Pulls "code:value" pairs one at a time from a text reader by splitting each line at its first
 * colon. Lines without a colon are skipped, and Property just holds the two parts.
 */
using System.IO;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL
{
    internal class RequisiteParser
    {
        private readonly TextReader content;

        public RequisiteParser(TextReader content)
        {
            this.content = content;
        }

        public Property GetNextRequisite()
        {
            for (var line = content.ReadLine(); line != null; line = content.ReadLine())
            {
                var i = line.IndexOf(':');
                if (i == -1)
                    continue;

                // The value keeps everything after the first colon, further colons included, and
                // neither part is trimmed; "A:b:c" gives code "A" and value "b:c".
                return new Property(line.Substring(0, i), line.Substring(i + 1));
            }
            // Null means the reader is exhausted. Lines are consumed, so each call resumes where
            // the previous one stopped.
            return null;
        }
    }

    internal class Property
    {
        public Property(string code, string value)
        {
            Code = code;
            Value = value;
        }

        public string Code { get; }

        public string Value { get; }
    }
}
