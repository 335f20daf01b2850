/*
 * Passes a string if at least one of the given patterns accepts it. The patterns are tried in the
 * order given, and the first success ends the check. If every pattern throws SatisfyException, one
 * SatisfyException is raised that joins all of their messages.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace TelnoVik.GARLENOR.Core.Text
{
    public class DisjunctionPattern : StringPattern
    {
        public DisjunctionPattern([NotNull] params StringPattern[] patterns)
            : this(patterns.AsEnumerable())
        {
        }

        public DisjunctionPattern([NotNull] IEnumerable<StringPattern> patterns)
        {
            this.patterns = new ArrayList();
            foreach(var pattern in patterns)
                this.patterns.Add(pattern);
        }

        public override void Check([NotNull] string testedString)
        {
            // Failure messages are gathered so the final error can show why each alternative was
            // rejected.
            var exceptions = new List<string>();
            foreach(StringPattern pattern in patterns)
            {
                try
                {
                    pattern.Check(testedString);
                    // Returning here means later patterns are not tried once one accepts the
                    // string.
                    return;
                }
                catch(SatisfyException exception)
                {
                    exceptions.Add(exception.Message);
                }
            }
            // With no patterns the loop never runs, so every string fails with an empty list of
            // causes.
            throw new SatisfyException(string.Format("Значение \"{0}\" не удовлетворяет ни одному из шаблонов.\n" + "Произошли следующие исключения:\n{1}", FormatText(testedString), string.Join(",\n", exceptions.ToArray())));
        }

        public override string ToString()
        {
            var strings = new List<string>();
            foreach(StringPattern pattern in patterns)
                strings.Add(pattern.ToString());
            return string.Format("одно из: ({0})", string.Join(", ", strings.ToArray()));
        }

        private readonly ArrayList patterns;
    }
}
