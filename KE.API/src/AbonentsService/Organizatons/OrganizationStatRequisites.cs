/*
 * Statistics requisites OKPO and TOGS, with PascalCase XML elements and lowercase JSON names. Both
 * strings stay null when absent.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.Organizatons
{
    [Serializable]
    public class OrganizationStatRequisites
    {
        [XmlElement("Okpo")]
        [JsonProperty("okpo")]
        public string Okpo { get; set; }
        
        [XmlElement("Togs")]
        [JsonProperty("togs")]
        public string Togs { get; set; }
    }
}
