/*
 * A DC core for Stat reports that creates a DC from a file name.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IStatCore : IDCCore
    {
        IStatReportDC CreateDCFromFile(string filename);
    }
}
