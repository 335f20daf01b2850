/*
 * Declares creation of FNS 534 report circulations from creation parameters, optionally tied to a
 * user id. It also picks the account and organization suited to a report.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IFns534ReportDCUtility
	{
		IFns534ReportDC Create(FnsDCCreationParams fnsDCCreationParams);

		/// <summary>
		/// userId is nullable and marked may-be-null, whereas the other overload takes no user.
		/// </summary>
		IFns534ReportDC Create(FnsDCCreationParams fnsDCCreationParams, [CanBeNull] Guid? userId);

		/// <summary>
		/// Accepts the general IFnsReportDC rather than only the 534 type; reassignOrganization is
		/// a caller-supplied flag.
		/// </summary>
		AccountAndOrganization<IOrganization> GetSuitableAccount(IFnsReportDC dc, bool reassignOrganization);
	}
}
