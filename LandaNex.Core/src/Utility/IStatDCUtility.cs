/*
 * Declares creating a statistics report circulation from a File value.
 */
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IStatDCUtility
	{
        IStatReportDC Create(File fileName);
	}
}
