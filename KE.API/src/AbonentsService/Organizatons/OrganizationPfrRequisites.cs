/*
 * PFR requisites of an organization: agreement data, whether registration is needed, and why.
 * NeedsRegistration defaults to false when the input omits it, and the other two stay null.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.Organizatons
{
    [Serializable]
    public class OrganizationPfrRequisites
    {
        [XmlElement("DataFromAgreement")]
        [JsonProperty("data-from-agreement")]
        public DataFromAgreement DataFromAgreement { get; set; }

        [XmlElement("NeedsRegistration")]
        [JsonProperty("need-registration")]
        public bool NeedsRegistration { get; set; }

        [XmlElement("WhyNeedsRegistration")]
        [JsonProperty("why-needs-registration")]
        public string WhyNeedsRegistration { get; set; }
    }
}
