/*
 * A response document of an ION circulation with a caller-supplied content type. Its display type
 * depends on a documentType code.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	public class FnsIonResponseDocument : DocumentWithAssignedContentType, IFnsIonResponseDocument
	{
		private readonly string documentType;

		public FnsIonResponseDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime)
			: base(dc, documentContent, contentType, creationTime, null)
		{
			// This constructor always sets the code to "response", which matches none of the case
			// labels in UserType. Such documents therefore get their display type from
			// GetResponseDescription.
			documentType = "response";
		}

		[OnlyForNHibernate]
		private FnsIonResponseDocument()
		{
		}

		protected override string GetSpecificFileName()
		{
			return new FnsIonFileNameProvider(this).GetFilename();
		}

		public override string UserType
		{
			get
			{
				switch (documentType)
				{
					case OldResponseTypes.Rejection:
						return "Отказ в предоставлении сведений";
					case OldResponseTypes.StateReport:
						return "Справка о состоянии расчётов по налогам, сборам и взносам";
					case OldResponseTypes.OperationsList:
						return "Выписка операций по расчётам с бюджетом";
					case OldResponseTypes.ReceivedReportsList:
						return "Перечень бухгалтерской и налоговой отчётности, предоставленной в отчётном году";
					case OldResponseTypes.ReviseReport:
						return "Акт сверки расчётов налогоплательщика по налогам, сборам и взносам";
					case OldResponseTypes.ObligationsDischargeReport:
						return "Ответ-уведомление о дате получения справки об исполнении обязанностей по уплате налогов, сборов, страховых взносов, пеней и налоговых санкций";
					default:
						return GetResponseDescription();
				}
			}
		}

		public string DocumentType { get { return documentType; } }

		/// <summary>
		/// Returns the request's ServiceDescription when the owning DC is an FnsIonDC. Otherwise,
		/// including when DC is null, it returns the generic "Ответ".
		/// </summary>
		private string GetResponseDescription()
		{
			var fnsIonDC = DC as FnsIonDC;
			return fnsIonDC == null ? "Ответ" : fnsIonDC.GetRequest().ServiceDescription;
		}

		/// <summary>
		/// These are the codes compared against documentType in the switch. String equality there
		/// is exact, so letter case must match.
		/// </summary>
		private static class OldResponseTypes
		{
			public const string Rejection = "rejection";
			public const string StateReport = "stateReport";
			public const string OperationsList = "operationsList";
			public const string ReceivedReportsList = "receivedReportsList";
			public const string ReviseReport = "reviseReport";
			public const string ObligationsDischargeReport = "obligationsDischargeReport";
			public const string Response = "response";
		}
	}
}
