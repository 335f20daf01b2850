using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    /// <summary>
    /// Receipt of news letters from the pension fund offices with the letters log; off when the
    /// file omits it.
    /// </summary>
    [XmlRoot("NewsLetter")]
    public class NewsLetterSettings
    {
        [UsedImplicitly]
        [XmlElement("Enabled")]
        public bool Enabled { get; set; }
    }
}
