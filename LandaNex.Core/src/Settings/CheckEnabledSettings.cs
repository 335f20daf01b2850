/*
 * Three on/off flags written as the XML attributes Fns, Ion and Stat; each starts true, so an
 * element lacking an attribute keeps that check enabled.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("CheckEnabled")]
    public class CheckEnabledSettings
    {
        public CheckEnabledSettings()
        {
            Fns = true;
            Ion = true;
            StatReport = true;
        }

        [XmlAttribute("Fns")]
        public bool Fns { get; set; }

        [XmlAttribute("Ion")]
        public bool Ion { get; set; }

        [XmlAttribute("Stat")]
        public bool StatReport { get; set; }
    }
}
