/*
 * Presents the lines already consumed while reading the head, followed by the rest of the reader,
 * as one sequence with a running 1-based line number.
 */
using System.Collections.Generic;
using System.IO;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    internal class Lines
    {
        public Lines(List<string> headRequisites, TextReader reader)
        {
            this.headRequisites = headRequisites;
            this.reader = reader;
            headRequisitesPosition = 0;
            currentLineNumber = 0;
        }
        public string GetNextLine()
        {
            // Counted before reading, so after the first call GetCurrentLineNumber is 1; the count
            // also grows on the final call that returns null.
            currentLineNumber++;
            // Head lines are used up first; only then does reading continue from where Check
            // stopped.
            if (headRequisitesPosition == headRequisites.Count)
                return reader.ReadLine();
            return headRequisites[headRequisitesPosition++];
        }

        public int GetCurrentLineNumber()
        {
            return currentLineNumber;
        }

        private readonly TextReader reader;
        private int headRequisitesPosition;
        private readonly List<string> headRequisites;
        private int currentLineNumber;
    }
}
