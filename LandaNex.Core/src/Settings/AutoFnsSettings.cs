using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    /// <summary>
    /// Root element name for this section when serialized on its own. Nested inside
    /// LandaNexCoreSettings, the "AutoFns" element name there applies instead.
    /// </summary>
    [XmlRoot("AutoFns")]
    public class AutoFnsSettings
    {
        /// <summary>
        /// XmlSerializer runs this constructor before reading, so any element missing from the file
        /// keeps the default set here.
        /// </summary>
        public AutoFnsSettings()
        {
            Inbox = new DirectorySettings(false, @"c:\inbox");
            LogErrors = false;
            CheckEnabled = true;
            SendingEnabled = true;
            ExchangeSettings = new ExchangeSettings();
        }

        [UsedImplicitly]
        [XmlElement("Inbox")]
        public DirectorySettings Inbox { get; set; }

        [UsedImplicitly]
        [XmlElement("LogErrors")]
        public bool LogErrors { get; set; }

        [UsedImplicitly]
        [XmlElement("CheckEnabled")]
        public bool CheckEnabled { get; set; }

        [UsedImplicitly]
        [XmlElement("SendingEnabled")]
        public bool SendingEnabled { get; set; }

        [UsedImplicitly]
        [XmlElement("ExchangeSettings")]
        public ExchangeSettings ExchangeSettings { get; set; }
    }
}
