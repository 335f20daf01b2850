namespace TelnoVik.GARLENOR.DOM.Documents.Fns
{
	/// <summary>
	/// Представляет юрлицо.
	/// </summary>
	public class CorporatePerson
	{
		/// <summary>
		/// Values are stored as given, without checks.
		/// </summary>
		public CorporatePerson(string inn, string fullName, string kpp)
		{
			Inn = inn;
			FullName = fullName;
			Kpp = kpp;
		}

		/// <summary>
		/// ИНН.
		/// </summary>
		public string Inn { get; }

		/// <summary>
		/// Полное название.
		/// </summary>
		public string FullName { get; }
		
		/// <summary>
		/// КПП.
		/// </summary>
		public string Kpp { get; }
	}
}
