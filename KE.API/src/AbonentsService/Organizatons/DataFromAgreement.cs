/*
 * Registration data of one agreement, serializable both as XML with PascalCase element names and
 * as JSON with hyphenated names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.Organizatons
{
    [Serializable]
    public class DataFromAgreement
    {
        [XmlElement("RegNumber")]
        [JsonProperty("registration-number")]
        public string RegNumber { get; set; }

        /// <summary>
        /// XmlSerializer writes a &lt;RegNumbers&gt; wrapper with one &lt;RegNumber&gt; item per
        /// entry, next to the single RegNumber element above.
        /// </summary>
        [XmlArrayItem("RegNumber")]
        [JsonProperty("registration-numbers")]
        public List<string> RegNumbers { get; set; }

        [XmlElement("AgreementNumber")]
        [JsonProperty("agreement-number")]
        public string AgreementNumber { get; set; }

        /// <summary>
        /// Because this is a non-nullable DateTime, an absent date reads as DateTime.MinValue.
        /// </summary>
        [XmlElement("AgreementDate")]
        [JsonProperty("agreement-date")]
        public DateTime AgreementDate { get; set; }

        [XmlElement("UpfrCode")]
        [JsonProperty("upfr-code")]
        public string UpfrCode { get; set; }

        /// <summary>
        /// Both certificates are stored as base64 text in XML.
        /// </summary>
        [XmlElement("ChiefCertificate", DataType = "base64Binary")]
        [JsonProperty("chief-certificate")]
        public byte[] ChiefCertificate { get; set; }

        [XmlElement("BookkeeperCertificate", DataType = "base64Binary")]
        [JsonProperty("bookkeeper-certificate")]
        public byte[] BookkeeperCertificate { get; set; }
    }
}
