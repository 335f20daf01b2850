/*
 * Builds the list-view summary of a PFR document circulation, either from list-query rows read
 * through retrievers or from a loaded IPFRReportDC. Both constructors fill the same properties,
 * derive the UI status from the PFR status, and turn the bunch kinds into a period descriptor that
 * renders ReportingPeriod. The remove, archive, check, send and print flags all delegate to
 * PFRReportDCAvailability with the current Status, so they follow Status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr
{
	internal class PfrDCViewDescriptor : DCViewDescriptor, IPfrDCViewDescriptor
	{
		public PFRReportDCStatus Status { get; private set; }
		public string PfrRegistrationNumber { get; private set; }
		public string InspectionTitle { get; private set; }
		public string OrganizationInn { get; private set; }
		public string OrganizationKpp { get; private set; }
		public DateTime? ReportingPeriodBegin { get; private set; }
		public DateTime? ReportingPeriodEnd { get; private set; }
		public string FormType { get; private set; }
		public string FormName { get; private set; }
		public string CorrectionType { get; private set; }

		public override bool CanRemove
		{
			get { return PFRReportDCAvailability.CanRemove(Status); }
		}

		public override bool IsAutoArchivable
		{
			get { return PFRReportDCAvailability.IsAutoArchivable(Status); }
		}

		public override bool IsArchivable
		{
			get { return PFRReportDCAvailability.IsArchivable(Status); }
		}

		public override DCType DCType
		{
			get { return DCType.Pfr; }
		}

		public override bool CanCheck
		{
			get { return PFRReportDCAvailability.CanCheck(Status); }
		}

		public override bool CanSend
		{
			get { return PFRReportDCAvailability.CanSend(Status); }
		}

		public override bool CanPrint
		{
			get { return PFRReportDCAvailability.CanPrint(Status); }
		}

		public string ReportingPeriod { get; private set; }

		/// <summary>
		/// Expects one retriever per query row. The first row supplies the circulation fields,
		/// while every row is scanned for bunches. First() throws on an empty array.
		/// </summary>
		public PfrDCViewDescriptor(PfrTable table, IRowValuesRetriever[] retrievers, [NotNull] IPfrBunchTypeDescriptorCreator bunchTypeDescriptorCreator)
			: base(retrievers.First(), table)
		{
			if (bunchTypeDescriptorCreator == null)
				throw new ArgumentNullException(nameof(bunchTypeDescriptorCreator));
			var retriever = retrievers.First();
			// The column is read as ushort and cast to the status enum. DCUIStatus has to be set
			// after this line because it is derived from Status.
			Status = (PFRReportDCStatus)retriever.Get<ushort>(table.Status);
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			PfrRegistrationNumber = retriever.Get<string>(table.PfrRegistrationNumber);
			InspectionTitle = retriever.Get<string>(table.InspTitle);
			OrganizationInn = retriever.Get<string>(table.OrgInn);
			OrganizationKpp = retriever.Get<string>(table.OrgKpp);
			ReportingPeriodBegin = retriever.Get<DateTime?>(table.BeginPeriod);
			ReportingPeriodEnd = retriever.Get<DateTime?>(table.EndPeriod);
			// Keeps any error flag already set by the base constructor and adds the send-error
			// status.
			HasErrors = HasErrors || Status == PFRReportDCStatus.SendError;
			var bunches = GetPfrBunches(table, retrievers);
			var pfrBunchTypes = bunches.Select(bunch => bunch.PfrBunchType).ToList();
			// With no bunches, FormType and CorrectionType stay null, while FormName and the
			// period are still computed.
			if (pfrBunchTypes.Any())
			{
				var bunchTypeDescriptor = bunchTypeDescriptorCreator.GetDCSummaryTypeDescriptor(bunches);
				FormType = bunchTypeDescriptor.FormType;
				CorrectionType = bunchTypeDescriptor.CorrectionType;
			}
			FormName = PfrReportDCFormKindDetector.GetFormName(bunches);
			var periodDescriptor = PfrBunchesToPeriodDescriptorResolver.GetPeriodDescriptor(pfrBunchTypes);
			LandaNexDatePeriod period = null;
			// A period is built only when both dates are present; otherwise null is passed to
			// GetDescription.
			if (ReportingPeriodBegin.HasValue && ReportingPeriodEnd.HasValue)
				period = new LandaNexDatePeriod {Begin = ReportingPeriodBegin.Value, End = ReportingPeriodEnd.Value};
			ReportingPeriod = periodDescriptor.GetDescription(period);
		}

		/// <summary>
		/// Fills the same properties from a loaded circulation. A missing inspection, organization
		/// or reporting period gives nulls instead of failing.
		/// </summary>
		public PfrDCViewDescriptor(IPFRReportDC dc) : base(dc)
		{
			Status = dc.StatusEnum;
			PfrRegistrationNumber = dc.PfrRegistrationNumber;
			InspectionTitle = dc.PfrInspection?.Title;
			OrganizationInn = dc.PfrOrganization?.Inn;
			OrganizationKpp = dc.PfrOrganization?.Kpp;
			ReportingPeriodBegin = dc.ReportingPeriod == null ? (DateTime?)null : dc.ReportingPeriod.Begin;
			ReportingPeriodEnd = dc.ReportingPeriod == null ? (DateTime?)null : dc.ReportingPeriod.End;
			FormType = dc.FormType;
			FormName = dc.GetFormName();
			CorrectionType = dc.CorrectionType.GetStringSafely();
			DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Status);
			
			// Here the bunch kinds come from dc.GetBunches(), and the circulation's own period,
			// possibly null, is described.
			var periodDescriptor = PfrBunchesToPeriodDescriptorResolver.GetPeriodDescriptor(dc.GetBunches().Select(a => a.PfrBunchType).ToList());
			ReportingPeriod = periodDescriptor.GetDescription(dc.ReportingPeriod);
			HasErrors = HasErrors || Status == PFRReportDCStatus.SendError;
		}


		/// <summary>
		/// Shared by all instances to map a form name to its bunch type.
		/// </summary>
		private static readonly PfrBunchTypeResolver pfrBunchTypeResolver = new PfrBunchTypeResolver();

		/// <summary>
		/// Collects one descriptor per distinct non-null BunchId, in order of first appearance. For
		/// example, rows with bunch ids A, A, null, B yield descriptors for A and B. The form name
		/// is read twice: once to resolve the type and once to keep as the descriptor's name.
		/// </summary>
		private static List<IPfrBunchTypeDescriptor> GetPfrBunches(PfrTable table, IRowValuesRetriever[] retrievers)
		{
			var bunches = new List<IPfrBunchTypeDescriptor>();
			var uniqueBunchIds = new HashSet<Guid>();
			foreach (var retriever in retrievers)
			{
				var bunchId = retriever.Get<Guid?>(table.BunchId);
				if (!bunchId.HasValue) continue;
				if (uniqueBunchIds.Contains(bunchId.Value)) continue;
				uniqueBunchIds.Add(bunchId.Value);
				bunches.Add(new PfrBunchTypeDescriptor(
					pfrBunchTypeResolver.GetPfrBunchType(retriever.Get<string>(table.FormName)),
					retriever.Get<string>(table.FormType),
					retriever.Get<string>(table.CorrectionType), 
					retriever.Get<string>(table.FormName)
					)
				);
			}
			return bunches;
		}
	}
}
