/*
 * Yields requisites one at a time from lines of the form code:value, splitting at the first colon
 * so that A:B:C gives code A and value B:C. Lines without a colon are skipped, and null marks the
 * end of input.
 */
using System.IO;

namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    internal class RequisiteParser
    {
        public RequisiteParser(TextReader content)
        {
            this.content = content;
        }

        public Requisite GetNextRequisite()
        {
            for(string line = content.ReadLine(); line != null; line = content.ReadLine())
            {
                int middleColon = line.IndexOf(':');
                if(middleColon != -1)
                    return new Requisite(line.Substring(0, middleColon), line.Substring(middleColon + 1));
            }
            return null;
        }

        private readonly TextReader content;
    }
}
