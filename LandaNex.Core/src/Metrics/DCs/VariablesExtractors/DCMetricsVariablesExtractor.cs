/*
 * Supplies the DC id and the summed size of the DC's documents as a string, or null when there is
 * no DC.
 */
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class DCMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            if (dc == null)
                return null;
            return new Dictionary<string, VariableValue>
            {
                {"DCid", dc.Id},
                {"DocumentsTotalSizeInBytes", dc.GetDocuments().Sum(GetDocumentSize).ToString()},
            };
        }

        private long GetDocumentSize(IDocument document)
        {
            // A document whose content cannot be read counts as 0, so sizes 100, unreadable and
            // 250 total '350' instead of failing.
            try
            {
                return document.GetDocumentContent().GetData().Size;
            }
            catch
            {
                return 0;
            }
        }
    }
}
