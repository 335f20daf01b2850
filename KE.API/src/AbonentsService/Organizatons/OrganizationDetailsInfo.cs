/*
 * Organization requisites carried under <details> in XML and as a JSON object, including nested
 * statistics and PFR requisites.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.Organizatons
{
    [XmlRoot(ElementName = "details")]
    public class OrganizationDetailsInfo
    {
        [XmlElement("inn")]
        [JsonProperty("inn")]
        public string Inn { get; set; }

        [XmlElement("kpp")]
        [JsonProperty("kpp")]
        public string Kpp { get; set; }

        [XmlElement("innKppInnFl")]
        [JsonProperty("inn-kpp-innfl")]
        public string InnKppInnFl { get; set; }

        [XmlElement("fullName")]
        [JsonProperty("full-name")]
        public string FullName { get; set; }

        [XmlElement("displayName")]
        [JsonProperty("display-name")]
        public string DisplayName { get; set; }

        [XmlElement("OrganizationStatRequisites")]
        [JsonProperty("stat-requisites")]
        public OrganizationStatRequisites OrganizationStatRequisites { get; set; }

        [XmlElement("OrganizationPfrRequisites")]
        [JsonProperty("pfr-requisites")]
        public OrganizationPfrRequisites OrganizationPfrRequisites { get; set; }

        /// <summary>
        /// These last two members have no XmlElement attribute, but they still go into XML under
        /// their property names OrganizationCertificates and IsMainOrg. XmlSerializer includes
        /// every public read-write property that is not marked XmlIgnore.
        /// </summary>
        [JsonProperty("organization-certificates")]
        public List<OrganizationCertificate> OrganizationCertificates { get; set; }

        /// <summary>
        /// False when the JSON omits it.
        /// </summary>
        [JsonProperty("is-main-org")]
        public bool IsMainOrg { get; set; }
    }
}
