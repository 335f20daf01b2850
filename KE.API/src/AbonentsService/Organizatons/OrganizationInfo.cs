/*
 * One organization as exchanged with the service: its id, abonent and user references, details and
 * registration source. It is written to XML under <organization> and to JSON with hyphenated
 * names.
 */
using System;
using System.Xml.Serialization;

using KE.API.Tools.Http.Xml;

using Newtonsoft.Json;

using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.AbonentsService.Organizatons
{
    [XmlRoot("organization")]
    public class OrganizationInfo
    {
        public OrganizationInfo()
        {}

        /// <summary>
        /// Id comes from orgId.ToString(), the hyphenated 36-character form. Abonent and User stay
        /// null, and Details receives only the four given values.
        /// </summary>
        public OrganizationInfo(Guid orgId, string innKppInnFl, string inn, string kpp, string fullName, Certificate signCertificate = null, string registrationSource = null)
        {
            Id = orgId.ToString();
            RegistrationSource = registrationSource;
            Details = new OrganizationDetailsInfo
                {
                    InnKppInnFl = innKppInnFl,
                    Inn = inn,
                    Kpp = kpp,
                    FullName = fullName,
                };
            this.SignCertificate = signCertificate;
        }
        
        [XmlElement("id")]
        [JsonProperty("id")]
        public string Id { get; set; }

        [XmlElement("abonent")]
        [JsonProperty("abonent-id")]
        public IdInfo Abonent { get; set; }

        [XmlElement("user")]
        [JsonProperty("user-id")]
        public IdInfo User { get; set; }

        [XmlElement("details")]
        [JsonProperty("details")]
        public OrganizationDetailsInfo Details { get; set; }

        [XmlElement("registrationSource")]
        [JsonProperty("registration-source")]
        public string RegistrationSource { get; set; }

        /// <summary>
        /// Kept out of XML; it carries no JsonProperty name.
        /// </summary>
        [XmlIgnore]
        public Certificate SignCertificate { get; set; }
    }
}
