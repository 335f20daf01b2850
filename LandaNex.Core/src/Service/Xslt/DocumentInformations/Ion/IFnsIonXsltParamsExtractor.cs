/*
 * Collects named XSLT parameters for an ION circulation as string-to-object pairs.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    public interface IFnsIonXsltParamsExtractor
    {
        Dictionary<string, object> GetParams(IFnsIonDC dc);
    }
}
