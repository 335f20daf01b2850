/*
 * Declares the view of a statistics report circulation. It exposes form name, reporting period,
 * organization INN and KPP, Okpo, OrgStatInspection and status, plus print status.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Stat
{
	public interface IStatReportDCViewDescriptor : IDCViewDescriptor, IHasPrintStatus
	{
		string FormName { get; }

		DateTime BeginPeriod { get; }

		DateTime EndPeriod { get; }

		string OrganizationInn { get; }

	    /// <summary>
	    /// OrganizationKpp is the only settable member of this interface.
	    /// </summary>
	    string OrganizationKpp { get; set; }

        string Okpo { get; }

		string OrgStatInspection { get; }

		StatReportDCStatus Status { get; }
	}
}
