/*
 * Subclass of DbSetting that adds nothing except its own XML root name.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
    [XmlRoot("MSSqlDbSetting")]
    public class MsSqlDbSetting : DbSetting
    {
    }
}
