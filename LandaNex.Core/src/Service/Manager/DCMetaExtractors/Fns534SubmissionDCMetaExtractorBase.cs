/*
 * Base for extractors that turn a parsed submission document into name/value metadata pairs.
 * Subclasses supply a map from metadata name to selector function plus the Knds list, and
 * GetDCMetas walks the map, yielding a pair for each selector whose result is not null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DCMetaExtractors
{
    public abstract class Fns534SubmissionDCMetaExtractorBase : IFns534SubmissionDCMetaExtractor
    {
        [NotNull]
        protected abstract IDictionary<string, Func<LandaNexFnsDocument, string>> MetaNameToSelectorMap { get; }
        public abstract IEnumerable<string> Knds { get; }

        /// <summary>
        /// Because this is an iterator, the null check on parsedSubmissionDocument runs only when
        /// enumeration starts, not at the call itself.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetDCMetas(LandaNexFnsDocument parsedSubmissionDocument)
        {
            if (parsedSubmissionDocument == null)
                throw new ArgumentNullException(nameof(parsedSubmissionDocument));

            foreach (var metaSelector in MetaNameToSelectorMap)
            {
                var metaName = metaSelector.Key;
                var extractedValue = metaSelector.Value(parsedSubmissionDocument);
                // An empty string is still yielded; only a null result drops the entry.
                if (extractedValue != null)
                    yield return new KeyValuePair<string, string>(metaName, extractedValue);
            }
        }
    }
}
