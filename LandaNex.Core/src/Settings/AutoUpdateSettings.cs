using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class AutoUpdateSettings
    {
        [XmlAttribute("enabled")]
        public bool AutoUpdateEnabled
        {
            get { return autoUpdateEnabled; }
            set { autoUpdateEnabled = value; }
        }

        /// <summary>
        /// Serialized as a wrapper element holding one "version" item per entry. By default no
        /// version is excluded.
        /// </summary>
        [XmlArrayItem("version")]
        public string[] DontUpdateToVersions
        {
            get { return dontUpdateToVersions; }
            set { dontUpdateToVersions = value; }
        }

        /// <summary>
        /// The address of the versions list; null (no element) leaves the fetcher's own address.
        /// </summary>
        [XmlElement("VersionsLink")]
        public string VersionsLink { get; set; }

        /// <summary>
        /// This class has no constructor, so the field initializers are the defaults. Updates stay
        /// on unless the "enabled" attribute is false.
        /// </summary>
        private bool autoUpdateEnabled = true;

        private string[] dontUpdateToVersions = new string[0];
    }
}
