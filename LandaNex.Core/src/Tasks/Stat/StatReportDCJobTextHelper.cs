/*
 * Builds a job display name from the form name of the first StatReportDocument in a circulation,
 * caching the last result per helper instance. The cache key is a combined hash of the circulation
 * and both strings, so repeated calls with the same arguments skip the document search.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    internal class StatReportDCJobTextHelper
    {
        private string cached;
        private int cachedParamsHash;

        public string GenerateJobName(IDC dc, [NotNull] string template, [NotNull] string defaultValue)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template));
            if (defaultValue == null)
                throw new ArgumentNullException(nameof(defaultValue));

            // A null circulation returns the default without touching the cache.
            if (dc == null)
                return defaultValue;

            // Example: if the circulation, template and default hash to 1, 2 and 3, the key is 27
            // + 14 + 15 = 56.
            var hash = GetHashCode(dc, template, defaultValue);
            // The cached == null test covers the first call, when cachedParamsHash is still 0 and
            // a computed key of 0 would otherwise match.
            if (hash != cachedParamsHash || cached == null)
            {
                var statReportDocument = dc.FindDocuments<StatReportDocument>().FirstOrDefault();
                cachedParamsHash = hash;
                // A missing document, or an empty or null form name, gives defaultValue instead of
                // a template with an empty argument.
                cached = statReportDocument != null && !string.IsNullOrEmpty(statReportDocument.FormName)
                    ? string.Format(template, statReportDocument.FormName)
                    : defaultValue;
            }
            return cached;
        }

        private int GetHashCode(IDC dc, string template, string defaultValue)
        {
            // With unchecked arithmetic, which is the C# default, large products wrap around
            // instead of throwing.
            return dc.GetHashCode() * 27 + template.GetHashCode() * 7 + defaultValue.GetHashCode() * 5;
        }
    }
}
