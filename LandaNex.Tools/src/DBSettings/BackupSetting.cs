/*
 * XML-serialized backup options; the constructor fills defaults that XmlSerializer keeps whenever
 * the Backup document omits an element, since it constructs the object first and then assigns what
 * it finds.
 */
using System.Xml.Serialization;

using static TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.ApplicationLocation;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
    [XmlRoot("Backup")]
    public class BackupSetting : IBackupSetting
    {
        public BackupSetting()
        {
            BackupsLocation = DataDefaultLocation.BackupsDirectory.GetPath();
            BackupRSBaseFiles = true;
        }

        [XmlElement("BackupsLocation")]
        public string BackupsLocation { get; set; }

        [XmlElement("BackupRSBaseFiles")]
        public bool BackupRSBaseFiles { get; set; }
    }
}
