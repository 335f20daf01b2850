/*
 * Produces a sequence of integer timeouts for a document circulation, of the kind
 * WaitForStatusIsChecked accepts as checkTimeouts.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface ICheckPfrBunchesTimoutsGenerator
    {
        IEnumerable<int> GetTimeouts(IDC dc);
    }
}
