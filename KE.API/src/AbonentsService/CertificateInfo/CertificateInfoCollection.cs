/*
 * XML list of certificates: a <certificates> root with repeated <certificate> children and no
 * wrapper element.
 */
using System.Xml.Serialization;

namespace KE.API.AbonentsService.CertificateInfo
{
    [XmlRoot("certificates")]
    public class CertificateInfoCollection
    {
        [XmlElement("certificate")]
        public CertificateInfo[] CertificateInfos { get; set; }
    }
}
