/*
 * XML shape of one organization's statistics codes: an <organization> root with id, okpo and togs
 * child elements. The empty constructor serves XmlSerializer, and the other constructor fills all
 * three fields.
 */
using System.Xml.Serialization;

namespace KE.API.AbonentsService.OrganizationStatInfo
{
    [XmlRoot("organization")]
    public class OrganizationStatInfo
    {
        public OrganizationStatInfo() {}

        public OrganizationStatInfo(string id, string okpo, string togs)
        {
            Id = id;
            Okpo = okpo;
            Togs = togs;
        }

        [XmlElement("id")]
        public string Id { get; set; }

        [XmlElement("okpo")]
        public string Okpo { get; set; }

        [XmlElement("togs")]
        public string Togs { get; set; }
    }
}
