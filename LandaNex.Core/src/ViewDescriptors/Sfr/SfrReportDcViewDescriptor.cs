/*
 * Builds the list-view summary of an SFR report circulation, either from one list-query row read
 * through a retriever or from a loaded ISfrReportDC and its report document. Both paths set the
 * same get-only values, derive the UI status from Status and mark send errors. The check, send,
 * remove, print and archive flags each ask SfrReportDCAvailability about Status.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Sfr
{
	internal class SfrReportDcViewDescriptor : DCViewDescriptor, ISfrReportDCViewDescriptor
	{
		/// <summary>
		/// Each read here must use a ScalarReturn that SfrTable maps. Status is read as ushort to
		/// match its UInt16 mapping.
		/// </summary>
		public SfrReportDcViewDescriptor(SfrTable table, IRowValuesRetriever retriever)
			: base(retriever, table)
		{
			FormName = retriever.Get<string>(table.FormName);
			InspectionTitle = retriever.Get<string>(table.InspTitle);
			OrganizationInn = retriever.Get<string>(table.OrgInn);
			OrganizationKpp = retriever.Get<string>(table.OrgKpp);
			SfrRegistrationNumber = retriever.Get<string>(table.SfrRegistrationNumber);
			Status = (SfrReportDCStatus)retriever.Get<ushort>(table.Status);
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			// Keeps an error flag already set by the base constructor and adds the send-error
			// status.
			HasErrors = HasErrors || Status == SfrReportDCStatus.SendError;
			// A row without a printed form has a null status, which becomes 0.
			PrintStatus = (PrintFormStatus)(retriever.Get<int?>(table.PrintDocumentStatus) ?? 0);
			BeginPeriod = retriever.Get<DateTime?>(table.BeginPeriod);
			EndPeriod = retriever.Get<DateTime?>(table.EndPeriod);
			CorrectionType = retriever.Get<string>(table.CorrectionType);
		}

		public SfrReportDcViewDescriptor(ISfrReportDC dc)
			: base(dc)
		{
			// Form name, registration number, period and correction type come from the report
			// document. Inspection and organization come from the circulation itself.
			var report = dc.GetReport();
			FormName = report.FormName;
			InspectionTitle = dc.SfrInspection?.Title;
			OrganizationInn = dc.Organization?.Inn;
			OrganizationKpp = dc.Organization?.Kpp;
			SfrRegistrationNumber = report.SfrRegistrationNumber;
			Status = dc.Status;
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			HasErrors = HasErrors || Status == SfrReportDCStatus.SendError;
			// Without a printed form document the status is 0, matching the row-based constructor.
			PrintStatus = report.PrintedFormDocument != null ? report.PrintedFormDocument.Status : 0;
			BeginPeriod = report.AccountingPeriodBegin;
			EndPeriod = report.AccountingPeriodEnd;
			CorrectionType = report.CorrectionType;
		}


		public override DCType DCType
		{
			get { return DCType.Sfr; }
		}

		public SfrReportDCStatus Status { get; }
		public string FormName { get; }
		public string InspectionTitle { get; }
		public string OrganizationInn { get; }
		public string OrganizationKpp { get; }
		public string SfrRegistrationNumber { get; }
		public DateTime? BeginPeriod { get; }
		public DateTime? EndPeriod { get; }
		public string CorrectionType { get; }
		/// <summary>
		/// Unlike the other values, this one has a public setter and can change after construction.
		/// </summary>
		public PrintFormStatus PrintStatus { get; set; }

		public override bool CanCheck
		{
			get { return SfrReportDCAvailability.CanCheck(Status); }
		}

		public override bool CanSend
		{
			get { return SfrReportDCAvailability.CanSend(Status); }
		}

		public override bool CanRemove
		{
			get { return SfrReportDCAvailability.CanRemove(Status); }
		}

		public override bool CanPrint
		{
			get { return SfrReportDCAvailability.CanPrint(Status); }
		}

		public override bool IsAutoArchivable
		{
			get { return SfrReportDCAvailability.IsAutoArchivable(Status); }
		}

		public override bool IsArchivable
		{
			get { return SfrReportDCAvailability.IsArchivable(Status); }
		}
	}
}
