/*
 * Collects named XSLT parameters for a statistics report circulation as a string-keyed dictionary
 * of objects.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    public interface IStatReportXsltParamsExtractor
    {
        Dictionary<string, object> GetParams(IStatReportDC statReportDC);
    }
}
