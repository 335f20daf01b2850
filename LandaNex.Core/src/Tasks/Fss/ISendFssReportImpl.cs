/*
 * Sends an IFssDC for an account and returns an IFssDC; nullability is undeclared.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    public interface ISendFssReportImpl
    {
        IFssDC Execute(IAccount account, IFssDC dc);
    }
}
