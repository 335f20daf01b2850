/*
 * Maps one JSON object that pairs a gfv value with its access-right strings.
 */
using Newtonsoft.Json;

namespace KE.API.AccessRights
{
    public class AccessRightsForGfv
    {
        [JsonProperty("gfv")]
        public string Gfv { get; set; }

        [JsonProperty("access-rights")]
        public string[] AccessRights { get; set; }
    }
}
