/*
 * Extends the FNS report view with a 534-specific status, Fns534Status.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
	public interface IFns534ReportDCViewDescriptor : IFnsReportDCViewDescriptor
	{
		Fns534ReportDCStatus Fns534Status { get; }
	}
}
