using System.Xml.Serialization;

using Newtonsoft.Json;

namespace KE.API.Tools.Http.Xml
{
    /// <summary>
    /// A link of a service description or document: its relation and address, as XML attributes rel and href
    /// (and JSON properties of the same names).
    /// </summary>
    public class Link
    {
        [XmlAttribute("rel")]
        [JsonProperty("rel")]
        public string Rel { get; set; }

        [XmlAttribute("href")]
        [JsonProperty("href")]
        public string HRef { get; set; }
    }
}
