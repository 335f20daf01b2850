/*
 * Checks an IFnsDC on behalf of an account and returns a CheckReportResponseExtended; no
 * nullability is declared for the arguments or the result.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public interface IFnsDocumentChecker
    {
        CheckReportResponseExtended Check(IAccount account, IFnsDC dc);
    }
}
