/*
 * Checks a "code:value" text report read in code page 866. It first scans the head of the report
 * until both the КНД and ВерФОтч requisites are found, then asks the injected loader for the
 * matching format description. If the loader returns none, the result is NotApplicable. Otherwise
 * Lines replays the head lines and then the rest of the stream, and each line is checked by the
 * ValueChecker registered for its code. Failures become errors tagged with the node path and line
 * number, and the necessary requisites feed a PropertiesCollectionBuilder.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class FastChecker
    {
        private readonly IFormatDescriptionLoader formatDescriptionLoader;
        private const string DELIMETER = ":";

        public FastChecker(IFormatDescriptionLoader formatDescriptionLoader)
        {
            this.formatDescriptionLoader = formatDescriptionLoader;
        }
        public FastCheckResult Check(Stream content)
        {

            // Keeps every line read during the search so the checking pass can replay them and
            // keep correct line numbers.
            var headRequisites = new List<string>();
            string code = null, formatVersion = null;
            var reader = new StreamReader(content, System.Text.Encoding.GetEncoding(866));
            // If either requisite is never found, the whole stream is consumed here and null is
            // passed on as the code or version.
            for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                headRequisites.Add(line);
                var requisite = ParseLine(line);
                if (requisite.Length == 2)
                {
                    if (requisite[0] == "КНД")
                        code = requisite[1];
                    else if (requisite[0] == "ВерФОтч")
                        formatVersion = requisite[1];
                }
                // Stops as soon as both are known, leaving the reader positioned just after this
                // line.
                if (code != null && formatVersion != null)
                {
                    break;
                }
            }
            // Either argument to LoadFormatDescription may be null when the head lacked that
            // requisite.
            return CheckFileContent(LoadFormatDescription(code, formatVersion), new Lines(headRequisites, reader));
        }
        /// <summary>
        /// Splits on the first colon only, so "A:b:c" gives ["A", "b:c"]; a line without a colon
        /// yields a single element, which callers skip.
        /// </summary>
        private static string[] ParseLine(string line)
        {
            var delimetrPosition = line.IndexOf(DELIMETER);
            if (delimetrPosition == -1)
                return new[] { line };
            return new[] { line.Substring(0, delimetrPosition), line.Substring(delimetrPosition + 1) };
        }

        private FormatDescription LoadFormatDescription(string code, string version)
        {
            return formatDescriptionLoader.LoadFormat(code, version);
        }

        private static FastCheckResult CheckFileContent(FormatDescription format, Lines content)
        {
            var errorLog = new ErrorLog();
            // An unknown format returns before any line is taken from Lines.
            if (format == null)
                return FastCheckResult.NotApplicable;
            var propertiesCollectionBuilder = new PropertiesCollectionBuilder(format);
            var checkUpNodesCollection = format.CheckUpNodes;
            for (var currentLine = content.GetNextLine(); currentLine != null; currentLine = content.GetNextLine())
            {
                var requisite = ParseLine(currentLine);
                // Lines without a colon are neither checked nor collected as properties.
                if (requisite.Length != 2)
                    continue;
                if (checkUpNodesCollection.ContainsKey(requisite[0]))
                {
                    var checker = checkUpNodesCollection[requisite[0]];
                    FillErrorLog(errorLog, content.GetCurrentLineNumber(), checker, checker.CheckValue(requisite[1]));
                }
                // Every parsed line is offered to the builder, even codes with no checker; the
                // builder keeps only its fixed set.
                propertiesCollectionBuilder.AddRequisite(requisite[0], requisite[1]);
            }
            return new FastCheckResult(errorLog, propertiesCollectionBuilder.Build());
        }

        private static void FillErrorLog(ErrorLog errorLog, int lineNumber, ValueChecker valueChecker, IEnumerable<CheckResult> checkResults)
        {
            // Stops adding once the log holds more than 100 entries; a single call may add several
            // results, so the final count can pass 101.
            if (errorLog.Count > 100)
                return;
            errorLog.AddRange(checkResults.Where(result => !result.Succeeded)
                                          .Select(result => CreateError(result, CreateErrorSource(lineNumber, valueChecker.NodePath))));
        }
        private static Error CreateError(CheckResult result, ErrorSource errorSource)
        {
            return new Error(result.Description, errorSource, result.ErrorLevel);
        }

        /// <summary>
        /// Produces text such as "/A/B; строка 7" from the checker's node path and the line number.
        /// </summary>
        private static ErrorSource CreateErrorSource(int lineNumber, string path)
        {
            return new FileLineErrorSource(string.Format("{0}; строка {1}", path, lineNumber));
        }
    }
}
