/*
 * List-view descriptor for statistics-report document circulations, filled from a row of
 * StatReportsTable or from a loaded IStatReportDC. Both paths set Status first and derive the UI
 * status from it. Every permission flag is delegated to StatReportDCAvailability with that status.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Stat
{
	internal class StatReportDCViewDescriptor
		: DCViewDescriptor, IStatReportDCViewDescriptor
	{
		public StatReportDCViewDescriptor([NotNull] IRowValuesRetriever retriever, [NotNull] StatReportsTable table)
			: base(retriever, table)
		{
			// The status column is read as ushort and cast to the enum without a range check.
			Status = (StatReportDCStatus)retriever.Get<ushort>(table.Status);
			FormName = retriever.Get<string>(table.FormName);
			BeginPeriod = retriever.Get<DateTime>(table.BeginPeriod);
			EndPeriod = retriever.Get<DateTime>(table.EndPeriod);
			OrganizationInn = retriever.Get<string>(table.Inn);
			OrganizationKpp = retriever.Get<string>(table.Kpp);
			Okpo = retriever.Get<string>(table.Okpo);
			OrgStatInspection = retriever.Get<string>(table.OrgStatInspection);
			// Must follow the Status assignment, since the conversion reads it.
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			var printedFormStatus = retriever.Get<int?>(table.PrintDocumentStatus);
			// A null print-status column is cast from 0.
			PrintStatus = (PrintFormStatus)(printedFormStatus ?? 0);
		}

		public StatReportDCViewDescriptor([NotNull] IStatReportDC dc)
			: base(dc)
		{
			Status = dc.Status;
			var statReport = dc.GetReport();

			FormName = statReport.FormName;
			BeginPeriod = statReport.BeginPeriod;
			EndPeriod = statReport.EndPeriod;
			var organization = dc.Organization;
			// Without an organization, INN, KPP and statistics inspection stay null here. The base
			// constructor, by contrast, uses empty strings for its organization fields.
			OrganizationInn = organization?.Inn;
			OrganizationKpp = organization?.Kpp;
			Okpo = statReport.OKPO;
			OrgStatInspection = organization?.StatInspection;
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			// A report with no printed form gets PrintFormStatus.None.
			PrintStatus = statReport.PrintedFormDocument?.Status ?? PrintFormStatus.None;
		}

		public override DCType DCType => DCType.Stat;

		public override bool CanCheck => StatReportDCAvailability.CanCheck(Status);

		/// <summary>
		/// The false/true argument is the only difference between CanSend and CanSendWithErrors. It
		/// replaces the base default, where the two are equal.
		/// </summary>
		public override bool CanSend => StatReportDCAvailability.CanSend(Status, false);

		public override bool CanSendWithErrors => StatReportDCAvailability.CanSend(Status, true);

		public override bool CanRemove => StatReportDCAvailability.CanRemove(Status);

		public override bool CanPrint => StatReportDCAvailability.CanPrint(Status);

		/// <summary>
		/// Statistics reports are never archived automatically; manual archiving is governed by
		/// IsArchivable.
		/// </summary>
		public override bool IsAutoArchivable => false;

		public override bool IsArchivable
		{
			get
			{
				// New reports and reports only checked cannot be archived; any other
				// status can.
				return !(Status == StatReportDCStatus.New
				         || Status == StatReportDCStatus.CheckedOK
				         || Status == StatReportDCStatus.CheckedErrors
				         || Status == StatReportDCStatus.CheckedWarnings);
			}
		}

		public string FormName { get; private set; }
		public DateTime BeginPeriod { get; private set; }
		public DateTime EndPeriod { get; private set; }
		public string OrganizationInn { get; private set; }
		public string OrganizationKpp { get; set; }
		public string Okpo { get; private set; }
		public string OrgStatInspection { get; private set; }

		public StatReportDCStatus Status { get; private set; }

		public PrintFormStatus PrintStatus { get; private set; }
	}
}
