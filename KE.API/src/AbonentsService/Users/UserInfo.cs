/*
 * XML shape of a user: its id, its abonent and main-organization references, and an array of link
 * elements. LinkRelations groups five relation-name constants kept alongside the Links array. The
 * id fields are strings, so they can hold either the encoded or the decoded form.
 */
using System.Xml.Serialization;

using KE.API.Tools.Http.Xml;

namespace KE.API.AbonentsService.Users
{
    public class UserInfo
    {
        public class LinkRelations
        {
            public const string Organization = "organization";
            public const string Organizations = "organizations";
            public const string OrganizationsStat = "organizationsStat";
            public const string Permissions = "permissions";
            public const string OrganizationsCertificates = "organizationsCertificates";
        }

        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("abonent")]
        public IdInfo AbonentId { get; set; }

        [XmlElement("mainOrganization")]
        public IdInfo MainOrganizationId { get; set; }

        [XmlElement("link")]
        public Link[] Links { get; set; }
    }
}
