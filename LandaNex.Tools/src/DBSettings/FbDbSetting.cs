/*
 * Firebird setting whose constructor presets the port, old port, local data source and user, and
 * leaves Database null.
 */
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
    [XmlRoot("DbSetting")]
    public class FbDbSetting : DbSetting
    {
        public FbDbSetting()
        {
            Port = 30303;
            ServerType = ServerTypes.Firebird;
            DataSource = "localhost";
            Database = null;
            OldPort = 3050;
            UserId = "SYSDBA";
        }
    }
}
