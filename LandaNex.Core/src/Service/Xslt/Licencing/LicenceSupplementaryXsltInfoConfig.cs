using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.Licencing
{
    /// <summary>
    /// Holds the list of supplementary stylesheet names that the licence feature setting unlocks.
    /// </summary>
    [XmlRoot("LicenceSupplementaryXsltInfoConfig")]
    public class LicenceSupplementaryXsltInfoConfig
    {
        /// <summary>
        /// Each name is its own repeated Name element with no wrapping array element.
        /// </summary>
        [XmlElement("Name")]
        public string[] Names { get; set; }
    }
}
