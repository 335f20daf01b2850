/*
 * File storage options read from a FileStorage XML element.
 */
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
    [XmlRoot("FileStorage")]
    public class FileStorageSettings : IFileStorageSettings
    {
        [UsedImplicitly]
        public FileStorageSettings()
        {
            // 100 * 1024 * 1024 = 104,857,600 bytes; this is computed in int, which it fits, and
            // then widened to long.
            FileSizeThreshold = 100 * 1024 * 1024;
        }

        [XmlElement("Location")]
        public string Location { get; set; }

        [XmlElement("FileSizeThreshold")]
        public long FileSizeThreshold { get; set; }
    }
}
