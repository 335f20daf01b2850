namespace TelnoVik.GARLENOR.DOM.Documents.Fns
{
	/// <summary>
	/// Представляет физлицо.
	/// </summary>
	public class NaturalPerson
	{
		/// <summary>
		/// Values are stored as given; no KPP, unlike a legal entity.
		/// </summary>
		public NaturalPerson(string inn, string fullName)
		{
			FullName = fullName;
			Inn = inn;
		}
		
		/// <summary>
		/// ФИО.
		/// </summary>
		public string FullName { get; }
		
		/// <summary>
		/// ИНН.
		/// </summary>
		public string Inn { get; }
	}
}
