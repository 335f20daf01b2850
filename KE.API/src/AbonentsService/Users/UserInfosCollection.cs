/*
 * XML list of users: repeated <user> elements under a <users> root.
 */
using System.Xml.Serialization;

namespace KE.API.AbonentsService.Users
{
    [XmlRoot("users")]
    public class UserInfosCollection
    {
        [XmlElement("user")]
        public UserInfo[] UserInfos { get; set; }
    }
}
