/*
 * XML service description rooted at a collections element. Its nested LinkRelations hides the base
 * Users constant and adds the relation names for the users and admin-certificate collections.
 */
using System.Xml.Serialization;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;

namespace KE.API.AbonentsService
{
    [XmlRoot("collections")]
    public class KEAbonentsHttpServiceDescription : XmlServiceDescription
    {
        public new class LinkRelations : KE.API.Tools.Http.LinkRelations
        {
            public new const string Users = "users";
            public const string AdminCertificates = "admin_certs";
        }
    }
}
