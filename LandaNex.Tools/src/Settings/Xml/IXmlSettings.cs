namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	/// <summary>
	/// Marks a class that XmlSettingsService stores as an XML file.
	/// </summary>
	public interface IXmlSettings
	{
	}
}
