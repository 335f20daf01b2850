/*
 * A document circulation for ION requests, built on DC, whose state is the FnsIonDCStatus value
 * held in Status. UIStatus goes through FnsIonDCStatusConverter, and the CanRemove, CanCheck and
 * CanSend overrides go through FnsIonDCAvailability, all keyed on Status alone. The request
 * document returned by GetRequest is the main document and the source of Inn and Kpp. The warrant,
 * protocols, acceptance results, error message and delivery notifications are each looked up among
 * the circulation's documents by concrete type on every access.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using TelnoVik.GARLENOR.LandaNex.Tools.XmlSchemaValidator;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	/// <summary>
	/// Registered under DCType.Ion. Inspection, TerritorialInspection and Organization may be null,
	/// and Organization also reaches the base class through OrganizationInner.
	/// </summary>
	[DCType(DCType.Ion)]
	public class FnsIonDC : DC, IFnsIonDC
	{
		public FnsIonDC(Guid id, DateTime createTime) : base(id, createTime)
		{
		}

		[OnlyForNHibernate]
		private FnsIonDC(): base()
		{
		}

		public IProviderProtocol ProviderProtocol
		{
			get { return FindDocument<ProviderProtocol>(); }
		}

		public IWarrantDocument Warrant
		{
			get { return FindDocument<Fns534Base.WarrantDocument>(); }
		}

		public IProviderProtocol WarrantProviderProtocol
		{
			get { return FindDocument<Fns534.WarrantProviderProtocolDocument>(); }
		}

		public DateConfirmationDocument DateConfirmation
		{
			get { return FindDocument<Fns534Base.DateConfirmationDocument>(); }
		}

		public Fns534.AcceptanceResultPositiveDocument AcceptanceResultPositive
		{
			get { return FindDocument<Fns534.AcceptanceResultPositiveDocument>(); }
		}

		public Fns534.AcceptanceResultNegativeDocument AcceptanceResultNegative
		{
			get { return FindDocument<Fns534.AcceptanceResultNegativeDocument>(); }
		}

		public Fns534.ErrorMessageDocument ErrorMessage
		{
			get { return FindDocument<Fns534.ErrorMessageDocument>(); }
		}

		public List<Fns534.DeliveryNotificationDocument> DeliveryNotifications
		{
			get { return FindDocuments<Fns534.DeliveryNotificationDocument>(); }
		}
		public override DCUIStatus UIStatus
		{
			get { return FnsIonDCStatusConverter.GetDCStatus(Status); }
		}

		public override bool CanRemove
		{
			get { return FnsIonDCAvailability.CanRemove(Status); }
		}

		public override bool CanCheck
		{
			get { return FnsIonDCAvailability.CanCheck(Status); }
		}

		public override bool CanSend
		{
			get { return FnsIonDCAvailability.CanSend(Status); }
		}

		/// <summary>
		/// Inn and Kpp are read from the request's SenderInnKpp, not from the request's own Inn and
		/// Kpp properties, which hold the taxpayer's values.
		/// </summary>
		public string Inn
		{
			get { return GetRequest().SenderInnKpp.Inn; }
		}

		public string Kpp
		{
			get {return GetRequest().SenderInnKpp.Kpp; }
		}

		[CanBeNull]
		public Inspection Inspection { get; set; }
		
		[CanBeNull]
		public Inspection TerritorialInspection { get; set; }
		
		[CanBeNull]
		public IOrganization Organization { get; set; }

		public IFnsIonRequestDocument GetRequest()
		{
			return GetDocument<IFnsIonRequestDocument>();
		}

		public FnsIonDCStatus Status { get; set; }
		
		public IDocument MainDocument
		{
			get { return GetRequest(); }
		}

		protected override TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization OrganizationInner
		{
			get { return Organization; }
		}

		/// <summary>
		/// InspCodeField names the nested path Inspection.SubjectId, and IdField is visible only
		/// inside this assembly.
		/// </summary>
		public static readonly Field StatusField = new Field(typeof (FnsIonDC), "Status", typeof (int));
		public static readonly Field InspCodeField = new Field(typeof (FnsIonDC), "Inspection.SubjectId");
		internal static readonly Field IdField = new Field(typeof(FnsIonDC), "Id");
	}
}
