/*
 * XML list with an <organizations> root and repeated <organization> children.
 * OrganizationInfoCollection uses the same root and child names, so the type the serializer is
 * built for decides which shape is read.
 */
using System.Xml.Serialization;

namespace KE.API.AbonentsService.OrganizationStatInfo
{
    [XmlRoot("organizations")]
    public class OrganizationStatInfoCollection
    {
        public OrganizationStatInfoCollection() 
        {}

        public OrganizationStatInfoCollection(OrganizationStatInfo[] organizationInfos)
        {
            OrganizationInfos = organizationInfos;
        }
        
        [XmlElement("organization")]
        public OrganizationStatInfo[] OrganizationInfos { get; set; }
    }
}
