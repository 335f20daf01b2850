/*
 * Abstract document circulation for a report sent to FNS. The UI status and all the Can* flags are
 * derived from the stored Fns534Status. The report, the provider protocol and the protocols are
 * found among the circulation's documents by type on every access. Lookups by protocol go through
 * a ProtocolHelper that both constructors create, so instances built by NHibernate have one as
 * well. Inn and Kpp are read from the report each time and are not stored.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
	[DCType(DCType.Fns)]
	public abstract class FnsReportDC : DC, IFnsReportDC
	{
		protected FnsReportDC(Guid id, DateTime createTime)
			: base(id, createTime)
		{
			// The helper keeps a reference to this circulation and queries its protocols on every
			// call, so it also sees protocols added later.
			protocolHelper = new ProtocolHelper(this);
		}

		[OnlyForNHibernate]
		protected FnsReportDC()
		{
			protocolHelper = new ProtocolHelper(this);
		}

		[CanBeNull]
		public IOrganization Organization { get; set; }

		[CanBeNull]
		public Provider Provider { get; set; }

		/// <summary>
		/// Neither value is stored here; each read resolves the report document again through
		/// GetReport.
		/// </summary>
		public string Inn { get { return GetReport().Inn; } }
		public string Kpp { get { return GetReport().Kpp; } }
		public Inspection Inspection { get; set; }

		public Fns534ReportDCStatus Fns534Status { get; set; }

		[NotNull]
		public override DCUIStatus UIStatus
		{
			// The UI status is converted from Fns534Status alone, like the availability flags
			// below.
			get { return CommonDCStatusConvertersFacade.GetDCStatus(Fns534Status); }
		}

		public override bool CanRemove
		{
			get { return Fns534ReportDCAvailability.CanRemove(Fns534Status); }
		}

		public override bool CanCheck
		{
			get { return Fns534ReportDCAvailability.CanCheck(Fns534Status); }
		}

		public override bool CanSend
		{
			get { return Fns534ReportDCAvailability.CanSend(Fns534Status); }
		}

		public override bool CanLoadCheckResult
		{
			get { return Fns534ReportDCAvailability.CanLoadCheckResult(Fns534Status); }
		}

		[CanBeNull]
		public Inspection TerritorialInspection { get; set; }

		public IReport Report
		{
			get { return this.FindDocument<IReport>(); }
		}

		[NotNull]
		public IReport GetReport()
		{
			return Report.Get();
		}

		public virtual IProviderProtocol ProviderProtocol
		{
			get { return this.FindDocument<DocumentCirculations.ProviderProtocol>(); }
		}

		public List<IProtocol> GetProtocols()
		{
			return this.FindDocuments<IProtocol>();
		}

		public IDocument MainDocument
		{
			get { return GetReport(); }
		}

		public IProtocol GetProtocol(Guid protocolId)
		{
			// Throws DocumentNotFoundException when no protocol in this circulation has the given
			// id.
			return protocolHelper.GetProtocolByID(protocolId);
		}

		public IProtocol LastProtocol
		{
			// Null when the circulation has no protocols; otherwise the protocol with the latest
			// CreateTime.
			get { return protocolHelper.FindLastProtocol(); }
		}

		protected override IOrganization OrganizationInner
		{
			get { return Organization; }
		}

		/// <summary>
		/// Field descriptor for the Fns534Status column, declared against DC with an Int32 type.
		/// </summary>
		public static readonly Field Fns534StatusField = new Field(typeof(DC), "Fns534Status", typeof(Int32));

		[NotNull] private readonly ProtocolHelper protocolHelper;
	}
}
