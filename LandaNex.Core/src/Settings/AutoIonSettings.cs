/*
 * Holds the AutoIon settings section for XmlSerializer; the constructor's defaults (disabled,
 * C:\inbox, interval 10) stay in force for any element the XML leaves out.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("AutoIon")]
    public class AutoIonSettings
    {
        public AutoIonSettings()
        {
            Enabled = false;
            InboxPath = @"C:\inbox";
            ExchangeInterval = 10;
        }

        [UsedImplicitly]
        [XmlElement("Enabled")]
        public bool Enabled { get; set; }

        [UsedImplicitly]
        [XmlElement("InboxPath")]
        public string InboxPath { get; set; }

        [UsedImplicitly]
        [XmlElement("ExchangeInterval")]
        public int ExchangeInterval { get; set; }
    }
}
