/*
 * Reads the report form name from a document circulation for metrics variables.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public class FormNameExtractor : IFormNameExtractor
    {
        [CanBeNull]
        public string Extract([NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Only IFnsReportDC and IStatReportDC circulations give a form name. Any other type
            // returns null, which the metrics variables extractor replaces with None.
            switch(dc)
            {
            case IFnsReportDC fnsReportDC:
                return fnsReportDC.GetReport().FormName;
            case IStatReportDC statReportDC:
                return statReportDC.GetReport().FormName;
            default:
                return null;
            }
        }
    }
}
