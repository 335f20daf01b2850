/*
 * Builds a two-line job hint. The first line is the KND and form name joined by a tab, and the
 * second line is the INN/KPP and organization title joined by a tab. A null document circulation
 * gives an empty string.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
	public static class FnsReportDCJobHintConstructor
	{
		[NotNull]
		public static string GetHint([CanBeNull] IFnsReportDC fnsDC)
		{
			if (fnsDC != null)
			{
				var report = fnsDC.GetReport();
				var fnsDcString = TextHelper.Join("\t", new string[] { report.Knd, report.FormName });
				var organization = fnsDC.Organization;
				// A document circulation without an organization contributes an empty title, so
				// the line still keeps its tab-separated shape.
				var orgString = TextHelper.Join("\t", new string[] { report.GetInnKpp().ToString(), organization != null ? organization.Title : string.Empty });
				return fnsDcString + "\n" + orgString;
			}
			return string.Empty;
		}
	}
}
