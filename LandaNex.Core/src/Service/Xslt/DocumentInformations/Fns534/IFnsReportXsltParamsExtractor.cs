/*
 * Gives XSLT parameters for an FNS report circulation, keyed by string name, with untyped object
 * values.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    public interface IFnsReportXsltParamsExtractor
    {
        Dictionary<string, object> GetParams(IFnsReportDC dc);
    }
}
