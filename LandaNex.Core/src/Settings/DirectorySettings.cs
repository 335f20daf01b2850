/*
 * Pairs an Enabled attribute with a Path element; the parameterless constructor, which
 * XmlSerializer uses, leaves Path null until the XML supplies it, while the other sets both.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class DirectorySettings
    {
        public DirectorySettings(bool enabled, string path)
        {
            Enabled = enabled;
            Path = path;
        }

        [UsedImplicitly]
        public DirectorySettings()
        {
            Enabled = false;
        }

        [UsedImplicitly]
        [XmlAttribute("Enabled")]
        public bool Enabled { get; set; }

        [UsedImplicitly]
        [XmlElement("Path")]
        public string Path { get; set; }
    }
}
