/*
 * Maps an error document with number, code and message fields to HttpServiceError, using the same
 * element and property names for XML and JSON. All serialization work is left to
 * DocumentSerializer.
 */
using System.Xml.Serialization;
using JetBrains.Annotations;
using Newtonsoft.Json;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class HttpServiceErrorSerializer : DocumentSerializer<HttpServiceError>, IHttpServiceErrorSerializer
    {
    }

    [XmlRoot("error")]
    [UsedImplicitly]
    public class HttpServiceError
    {
        [XmlElement("number"), JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        [XmlElement("code"), JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [XmlElement("message"), JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
