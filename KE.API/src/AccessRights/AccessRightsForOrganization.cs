/*
 * Maps the JSON for one organization: its id and the per-gfv access-right entries nested under it.
 */
using Newtonsoft.Json;

namespace KE.API.AccessRights
{
    public class AccessRightsForOrganization
    {
        [JsonProperty("organization-id")]
        public string OrganizationId { get; set; }


        [JsonProperty("access-rights-for-gfv")]
        public AccessRightsForGfv[] AccessRightsForGfv { get; set; }
    }
}
