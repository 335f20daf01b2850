/*
 * Builds a name-to-value dictionary of XSLT parameters from a DC. The type parameter is
 * contravariant, so an extractor for IDC also serves any subtype.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public interface IDCXsltParamsExtractor<in TDC>
        where TDC : IDC
    {
        [NotNull]
        Dictionary<string, object> GetParams([NotNull] TDC dc);
    }
}
