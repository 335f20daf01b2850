/*
 * Runs each extractor in the injected array against one DC and keeps only the non-empty
 * dictionaries they return, so each extractor adds at most one variable set per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

using Reporting.Api.Models.Info.Event;
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs
{
    public class DCMetricsVariablesCollector : IDCMetricsVariablesCollector
    {
        public DCMetricsVariablesCollector([NotNull] IMetricsVariablesExtractor[] metricsVariablesExtractors)
        {
            this.metricsVariablesExtractors = metricsVariablesExtractors ?? throw new ArgumentNullException(nameof(metricsVariablesExtractors));
        }

        public IDictionary<string, VariableValue>[] Collect(Core.Data.IDC dc)
        {
            // A null DC gives an empty array instead of an exception, so callers can always
            // iterate the result.
            if (dc == null) return new IDictionary<string, VariableValue>[0];
            // Extractors that return null or an empty dictionary are dropped, and the rest keep
            // extractor order: with three extractors where the second returns null, the result
            // holds the first's and the third's dictionaries.
            return metricsVariablesExtractors
                .Select(x => x.Extract(dc))
                .Where(x => x != null)
                .Where(x => x.Count > 0)
                .ToArray();
        }

        private readonly IMetricsVariablesExtractor[] metricsVariablesExtractors;
    }
}
