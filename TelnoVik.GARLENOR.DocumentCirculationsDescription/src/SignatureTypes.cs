using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;


namespace TelnoVik.GARLENOR.DocumentCirculationsDescription {
	/// <summary>
	/// Типы подписей<br />
	/// </summary>
	/// <remarks>
	/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
	/// <br/>Класс, который содержит коллекцию допустимых типов подписей
	/// </remarks>
	public static class SignatureTypes 
	{
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель организации
		/// <br/>Subject.oid = 2.5.4.11
		/// <br/>Subject.C=RU
		/// <br/>Subject.OU=organizationRepresentative
		/// </summary>
		public static readonly SignatureType Organization = new SignatureType("organizationRepresentative", "Organization");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель провайдера
		/// <br/>Subject.OU=providerRepresentative
		/// </summary>
		public static readonly SignatureType Provider = new SignatureType("providerRepresentative", "Provider");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель Инспекции
		/// <br/>Subject.OU=inspectionRepresentative
		/// </summary>
		public static readonly SignatureType Inspection = new SignatureType("inspectionRepresentative", "Inspection");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Главный бухгалтер ПФР
		/// <br/>Subject.oid = 2.5.4.11
		/// <br/>Subject.O=ПФР
		/// <br/>Subject.C=RU
		/// <br/>Subject.OU=pfrBookkeeper
		/// </summary>
		public static readonly SignatureType PFRBookkeeper = new SignatureType("pfrBookkeeper", "pfrBookkeeper");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Руководитель ПФР
		/// <br/>Subject.oid = 2.5.4.11
		/// <br/>Subject.O=ПФР
		/// <br/>Subject.C=RU
		/// <br/>Subject.OU=chief
		/// </summary>
		public static readonly SignatureType Chief = new SignatureType("chief", "chief");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель ПФР
		/// <br/>Subject.oid = 2.5.4.11
		/// <br/>Subject.O=ПФР
		/// <br/>Subject.C=RU
		/// <br/>Subject.OU=pfrRepresentative
		/// </summary>
		public static readonly SignatureType PFRRepresentative = new SignatureType("pfrRepresentative", "pfrRepresentative");
		
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель КС
		/// <br/>Subject.OU=clientServiceRepresentative
		/// </summary>
		public static readonly SignatureType ClientService = new SignatureType("clientServiceRepresentative", "clientServiceRepresentative");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель ГМС
		/// <br/>Subject.OU=gnivcMailServerRepresentative
		/// </summary>
		public static readonly SignatureType GnivcMailServer = new SignatureType("gnivcMailServerRepresentative", "gnivcMailServerRepresentative");
		
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель оператора
		/// <br/>Subject.OU=operatorRepresentative
		/// </summary>
		public static readonly SignatureType OperatorRepresentative = new SignatureType("operatorRepresentative", "operatorRepresentative");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />Представитель конечной Инспекции. Отображаться не должен
		/// <br/>Subject.OU=finalInspectionRepresentative
		/// </summary>
		public static readonly SignatureType FinalInspection = new NotShownSignatureType("finalInspectionRepresentative", "finalInspectionRepresentative");

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Получить тип подписи по наименованию типа подписи
		/// </summary>
		/// <param name="signatureTypeName">Наименование типа подписи</param>
		public static SignatureType GetSignatureType(string signatureTypeName)
		{
			// For Organization, Provider and Inspection, a subject type name is first replaced by
			// the matching Name, so either form is accepted. All other names are searched as
			// given.
			if (signatureTypeName == Organization.SubjectTypeName)
			{
				signatureTypeName = Organization.Name;
			}
			else if (signatureTypeName == Provider.SubjectTypeName)
			{
				signatureTypeName = Provider.Name;
			}
			else if (signatureTypeName == Inspection.SubjectTypeName || signatureTypeName == "")
			{
				signatureTypeName = Inspection.Name;
			}
			// Searches the public static fields of SignatureTypes, FinalInspection included. A
			// name with no match throws SubtypeNotFoundException, with no fallback as in
			// GetDocumentContentType. If several fields match, the first one that reflection
			// returns wins.
			return (SignatureType) new FieldsSelector().GetFieldValue(
				typeof (SignatureTypes),
				new SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals(typeof (SignatureType), signatureTypeName));
		}
	}
}
