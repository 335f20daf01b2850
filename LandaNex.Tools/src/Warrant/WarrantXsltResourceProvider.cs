/*
 * Chooses the XSLT resource text for a warrant type, and defines the exception for files not in
 * the representation format.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Properties;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
	public static class WarrantXsltResourceProvider
	{
		public static string GetXslt(WarrantType warrantType)
		{
			// Every type other than Representation, None included, gets WarrantToText.
			return warrantType == WarrantType.Representation
					? Resources.RepresentationWarrantToText
					: Resources.WarrantToText;
		}
	}

	public class WrongRepresentationWarrantFormatException : System.Exception
	{
		public WrongRepresentationWarrantFormatException()
			: base("Файл доверенности не соответствует формату \"Сообщение о представительстве\".")
		{
		}
	}
}
