using System.Xml;

namespace Kontur.FormsClassification.Core.Unitor
{
	/// <summary>
	/// A classification document together with its merge priority.
	/// </summary>
	public class XmlResource
	{
		public string Name { get; set; }
		public XmlDocument Xml { get; set; }
		
		/// <summary>
		/// Приоритет ресурса. Используется при мерже Classification для пакетов.
		/// </summary>
		public int Priority { get; set; }

		public override string ToString() => $"{Name} [Priority: {Priority}]";
	}
}
