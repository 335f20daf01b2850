/*
 * Holds an Enabled attribute and an Interval element; the parameterless constructor that
 * XmlSerializer needs defaults to disabled with interval 10, and the other sets both directly.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("ExchangeSettings")]
    public class ExchangeSettings
    {
        public ExchangeSettings(bool enabled, int interval)
        {
            Enabled = enabled;
            Interval = interval;
        }

        public ExchangeSettings()
        {
            Enabled = false;
            Interval = 10;
        }

        [UsedImplicitly]
        [XmlAttribute("Enabled")]
        public bool Enabled { get; set; }

        [UsedImplicitly]
        [XmlElement("Interval")]
        public int Interval { get; set; }
    }
}
