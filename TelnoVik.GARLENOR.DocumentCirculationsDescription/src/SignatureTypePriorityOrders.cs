using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;


namespace TelnoVik.GARLENOR.DocumentCirculationsDescription {
	/// <summary>
	/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
	/// <br/>Класс, содержащий методы приоритетов подписей
	/// </summary>
	public class SignatureTypePriorityOrders
	{
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Порядок приоритета: Представитель инспекции > Представитель провайдера > Представитель организации
		/// </summary>
		public static readonly SignatureType[] InspectionProviderOrganization = new[] {
			SignatureTypes.Inspection,
			SignatureTypes.Provider,
			SignatureTypes.Organization};

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Порядок приоритета: Представитель организации > Представитель инспекции > Представитель провайдера
		/// </summary>
		public static readonly SignatureType[] OrganizationInspectionProvider = new[] {
			SignatureTypes.Organization,
			SignatureTypes.Inspection,
			SignatureTypes.Provider};

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Порядок приоритета: Представитель организации > Представитель провайдера > Представитель инспекции 
		/// </summary>
		public static readonly SignatureType[] OrganizationProviderInspection = new[] {
			SignatureTypes.Organization,
			SignatureTypes.Provider,
			SignatureTypes.Inspection};
	}
}
