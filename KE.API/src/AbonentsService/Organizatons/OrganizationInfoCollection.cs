/*
 * XML list of OrganizationInfo items as repeated <organization> elements under an <organizations>
 * root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KE.API.AbonentsService.Organizatons
{
    [XmlRoot("organizations")]
    public class OrganizationInfoCollection
    {
        [XmlElement("organization")]
        public List<OrganizationInfo> Organizations { get; set; }
    }
}
