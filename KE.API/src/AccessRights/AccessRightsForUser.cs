/*
 * Maps the top-level JSON for a user's access rights: the abonent and user ids, the
 * per-organization entries, and a list of default rights.
 */
using Newtonsoft.Json;

namespace KE.API.AccessRights
{
    public class AccessRightsForUser
    {
        [JsonProperty("abonent-id")]
        public string AbonentId { get; set; }

        [JsonProperty("user-id")]
        public string UserId { get; set; }

        [JsonProperty("access-rights-for-organization")]
        public AccessRightsForOrganization[] AccessRightsForOrganization { get; set; }

        [JsonProperty("default-access-rights")]
        public string[] DefaultAccessRights { get; set; }

    }
}
