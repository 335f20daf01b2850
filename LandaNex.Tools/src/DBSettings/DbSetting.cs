/*
 * Serializable database connection settings shared by the server-specific subclasses; Update
 * copies one setting's connection fields onto another.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
    public class DbSetting
    {
        public DbSetting()
        {
            // Pairs with DefaultValue(-1) below: XmlSerializer omits the element while the value
            // is -1, and a document without the element deserializes back to -1.
            CommandTimeout = -1;
        }

        /// <summary>
        /// CommandTimeout is not copied, so the target keeps its own timeout while taking every
        /// other field.
        /// </summary>
        public void Update(DbSetting dbSetting)
        {
            Port = dbSetting.Port;
            OldPort = dbSetting.OldPort;
            ServerType = dbSetting.ServerType;
            DataSource = dbSetting.DataSource;
            Database = dbSetting.Database;
            UserId = dbSetting.UserId;
            EncodedPassword = dbSetting.EncodedPassword;
            IntegratedSecurity = dbSetting.IntegratedSecurity;
        }

        [XmlElement("IntegratedSecurity")]
        public bool IntegratedSecurity { get; set; }

        [UsedImplicitly]
        [XmlElement("DbPort")]
        public int Port { get; set; }

        [UsedImplicitly]
        [XmlElement("ServerType")]
        public ServerTypes ServerType { get; set; }

        [UsedImplicitly]
        [XmlElement("DataSource")]
        public string DataSource { get; set; }

        [UsedImplicitly]
        [XmlElement("Database")]
        public string Database { get; set; }

        [UsedImplicitly]
        [XmlElement("CommandTimeout")]
        [DefaultValue(-1)]
        public int CommandTimeout { get; set; }


        /// <summary>
        /// The element names are crossed: OldPort is stored under Port, while the Port property is
        /// written as DbPort.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("Port")]
        public int OldPort { get; set; }

        [UsedImplicitly]
        [XmlElement("UserId")]
        public string UserId { get; set; }

        [UsedImplicitly]
        [XmlElement("Password")]
        public string EncodedPassword { get; set; }
    }
}
