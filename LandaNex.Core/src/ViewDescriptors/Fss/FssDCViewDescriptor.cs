/*
 * Builds a read-only list view of one FSS document circulation, either from a row of a custom SQL
 * query (through a retriever and the FssTable column handles) or from a loaded IFssDC object. Both
 * constructors fill the same properties and derive the reporting-period text, UI status, error
 * flag and print status from them. The Can* and archive getters then answer from Status alone.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fss
{
	internal class FssDCViewDescriptor : DCViewDescriptor, IFssDCViewDescriptor
	{
		/// <summary>
		/// Row path: each value is read through one of the table's ScalarReturn handles, so every
		/// handle used here must be a column the FssTable query returns. Status is read as a ushort
		/// and cast back to FssDCStatus.
		/// </summary>
		public FssDCViewDescriptor([NotNull] IRowValuesRetriever retriever, [NotNull] FssTable table)
			: base(retriever, table)
		{
			Status = (FssDCStatus)retriever.Get<ushort>(table.Status);
			ReportId = retriever.Get<string>(table.ReportId);
			FssRegistrationNumber = retriever.Get<string>(table.FssRegistrationNumber);
			FssDopRegistrationNumber = retriever.Get<string>(table.FssDopRegistrationNumber);
			// The additional registration number wins when it is non-empty. For example, dop "12"
			// with regular "34" gives "12", while a null or empty dop gives "34".
			ActualRegistrationNumber = !string.IsNullOrEmpty(FssDopRegistrationNumber) ? FssDopRegistrationNumber : FssRegistrationNumber;
			BeginPeriod = retriever.Get<System.DateTime>(table.BeginPeriod);
			EndPeriod = retriever.Get<System.DateTime>(table.EndPeriod);
			SubordinateCode = retriever.Get<string>(table.SubordinateCode);
			OrganizationInn = retriever.Get<string>(table.OrgInn);
			OrganizationKpp = retriever.Get<string>(table.OrgKpp);
			NumCorr = retriever.Get<string>(table.NumCorr);
			ReportingPeriod = GetReportingPeriod(BeginPeriod, EndPeriod);
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			FssId = retriever.Get<string>(table.FssId);
			FormName = retriever.Get<string>(table.FormName);

			// Only the DeliveryFailed status counts as an error, and both constructors apply the
			// same rule.
			HasErrors = Status == FssDCStatus.DeliveryFailed;

			// A null print-document status maps to PrintFormStatus.None.
			int? status = retriever.Get<int?>(table.PrintDocumentStatus);
			PrintStatus = (PrintFormStatus)(status ?? (int)PrintFormStatus.None);
		}

		/// <summary>
		/// Object path: registration, period and form data come from the report document returned
		/// by GetReport, while status, FSS id and organization come from the circulation itself.
		/// </summary>
		public FssDCViewDescriptor([NotNull] IFssDC dc)
			: base(dc)
		{
			IFssReportDocument reportDocument = dc.GetReport();
			Status = dc.Status;
			ReportId = reportDocument.ReportId;
			FssRegistrationNumber = reportDocument.RegNumber;
			FssDopRegistrationNumber = reportDocument.DopNumber;
			ActualRegistrationNumber = reportDocument.GetActualRegNumber();
			BeginPeriod = reportDocument.BeginPeriod;
			EndPeriod = reportDocument.EndPeriod;
			SubordinateCode = reportDocument.SubordinateCode;
			// With no organization attached, INN and KPP stay null.
			OrganizationInn = dc.Organization != null ? dc.Organization.Inn : null;
			OrganizationKpp = dc.Organization != null ? dc.Organization.Kpp : null;
			ReportingPeriod = GetReportingPeriod(BeginPeriod, EndPeriod);
			NumCorr = reportDocument.NumCorr;
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			FssId = dc.FssId;
			FormName = reportDocument.FormName;

			HasErrors = Status == FssDCStatus.DeliveryFailed;

			// A circulation without a printed form gets PrintFormStatus.None, matching the null
			// handling in the row path.
			var printedForm = dc.FindDocument<PrintedFormDocument>();
			PrintStatus = printedForm?.Status ?? PrintFormStatus.None;
		}

		public FssDCStatus Status { get; }
		public string ReportId { get; }
		public string FssRegistrationNumber { get; }
		public string FssDopRegistrationNumber { get; }
		public string ActualRegistrationNumber { get; }
		public System.DateTime BeginPeriod { get; }
		public System.DateTime EndPeriod { get; }
		public string SubordinateCode { get; }
		public string OrganizationInn { get; }
		public string OrganizationKpp { get; }
		public string NumCorr { get; }
		public string ReportingPeriod { get; }
		public string FssId { get; }
		public string FormName { get; }
		public PrintFormStatus PrintStatus { get; }

		public override DCType DCType
		{
			get { return DCType.Fss; }
		}

		/// <summary>
		/// Check, send, remove and print permissions are all decided by FssDCAvailability from
		/// Status alone.
		/// </summary>
		public override bool CanCheck
		{
			get { return FssDCAvailability.CanCheck(Status); }
		}

		public override bool CanSend
		{
			get { return FssDCAvailability.CanSend(Status); }
		}

		public override bool CanRemove
		{
			get { return FssDCAvailability.CanRemove(Status); }
		}

		public override bool CanPrint
		{
			get { return FssDCAvailability.CanPrint(Status); }
		}

		/// <summary>
		/// FSS circulations never qualify for automatic archiving, so only IsArchivable can allow
		/// archiving.
		/// </summary>
		public override bool IsAutoArchivable
		{
			get { return false; }
		}

		public override bool IsArchivable
		{
			// Relies on the numeric order of FssDCStatus: every status at or after
			// Delivered can be archived.
			get { return (int)Status >= (int)FssDCStatus.Delivered; }
		}

		/// <summary>
		/// Creates a new StandartPeriodDescriptor on each call. The constructors call this once and
		/// store the text in ReportingPeriod.
		/// </summary>
		private string GetReportingPeriod(System.DateTime beginPeriod, System.DateTime endPeriod)
		{
			var periodDescriptor = new StandartPeriodDescriptor();
			return periodDescriptor.GetDescription(new LandaNexDatePeriod { Begin = beginPeriod, End = endPeriod });
		}
	}
}
