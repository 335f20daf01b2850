/*
 * Maps each docflow's own status enum onto the common CommonDCUIStatus through a per-docflow
 * converter. The compiler picks the overload from the static type of the argument, and each
 * overload delegates to one converter held in a static field. Each converter is created once when
 * the class is initialized and is then shared by every call.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
	public static class CommonDCStatusConvertersFacade
	{
		public static CommonDCUIStatus GetDCStatus(Fns534ReportDCStatus status)
		{
			return fns534ReportDcStatusConverter.GetDCStatus(status);
		}

		public static CommonDCUIStatus GetDCStatus(Fns534SubmissionDCStatus status)
		{
			return fns534SubmissionDcStatusConverter.GetDCStatus(status);
		}

		public static CommonDCUIStatus GetDCStatus(PFRReportDCStatus status)
		{
			return pfrReportDcStatusConverter.GetDCStatus(status);
		}

		public static CommonDCUIStatus GetDCStatus(FssDCStatus status)
		{
			return fssDcStatusConverter.GetDCStatus(status);
		}

		public static CommonDCUIStatus GetDCStatus(StatReportDCStatus status)
		{
			return statReportDcStatusConverter.GetDCStatus(status);
		}

		public static CommonDCUIStatus GetDCStatus(SfrReportDCStatus status)
		{
			return sfrReportDcStatusConverter.GetDCStatus(status);
		}

		/// <summary>
		/// Field initializers run before any overload can read these fields, so no call sees a null
		/// converter. Supporting another docflow means adding a field here and a matching overload
		/// above.
		/// </summary>
		private static readonly IFns534ReportDCStatusConverter fns534ReportDcStatusConverter = new Fns534ReportDCStatusConverter();
		private static readonly IFns534SubmissionDCStatusConverter fns534SubmissionDcStatusConverter = new Fns534SubmissionDCStatusConverter();
		private static readonly IPFRReportDCStatusConverter pfrReportDcStatusConverter = new PFRReportDCStatusConverter();
		private static readonly ISfrReportDCStatusConverter sfrReportDcStatusConverter = new SfrReportDCStatusConverter();
		private static readonly IFssDCStatusConverter fssDcStatusConverter = new FssDCStatusConverter();
		private static readonly IStatReportDCStatusConverter statReportDcStatusConverter = new StatReportDCStatusConverter();
	}
}
