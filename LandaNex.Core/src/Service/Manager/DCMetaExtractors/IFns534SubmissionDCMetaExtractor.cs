/*
 * Declares an extractor that turns a parsed FNS document into string key-value metadata pairs. It
 * also lists the Knds it handles.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DCMetaExtractors
{
    public interface IFns534SubmissionDCMetaExtractor
    {
        [NotNull]
        IEnumerable<KeyValuePair<string, string>> GetDCMetas([NotNull] LandaNexFnsDocument parsedSubmissionDocument);

        [NotNull]
        IEnumerable<string> Knds { get; }
    }
}
