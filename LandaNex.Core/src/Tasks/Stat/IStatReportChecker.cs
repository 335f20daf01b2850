/*
 * Checks an IStatReportDC for an account and returns an IDocumentProxy; the DC comes first here
 * too.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public interface IStatReportChecker
    {
        IDocumentProxy Check(IStatReportDC dc, IAccount account);
    }
}
