using Newtonsoft.Json;

namespace KE.API.AbonentsService.Organizatons
{
    /// <summary>
    /// Certificate as JSON: its thumbprint and its content as a string.
    /// </summary>
    public class OrganizationCertificate
    {
        [JsonProperty("thumbprint")]
        public string Thumbprint { get; set; }

        [JsonProperty("content-data")]
        public string ContentData { get; set; }
    }
}
