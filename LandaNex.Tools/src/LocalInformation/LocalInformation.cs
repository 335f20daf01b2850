/*
 * Root of the XML settings read under the element name "setting", holding server, help and update
 * addresses.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation
{
	[XmlRoot("setting")]
	public class LocalInformation
	{
		/// <summary>
		/// One comma-separated string of host names, not a list.
		/// </summary>
		[XmlElement("ServerAddresses")]
		public string ServerAddresses { get; set; }

		[XmlElement("HelpUrl")]
		public string HelpUrl { get; set; }

		[XmlElement("CheckUpdatesUrl")]
		public string CheckUpdatesUrl { get; set; }

		[XmlElement("KopfServiceUrl")]
		public string KopfServiceUrl { get; set; }

		[XmlElement("HelpTopicLinks")]
		public HelpTopicLinks HelpTopicLinks { get; set; }
	}
}
