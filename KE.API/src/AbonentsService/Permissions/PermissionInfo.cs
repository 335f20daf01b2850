/*
 * JSON shapes for permission names: each entry holds one name, and the internal collection wraps
 * the entries in an "items" array.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace KE.API.AbonentsService.Permissions
{
    public class PermissionInfo
    {
        [JsonProperty(PropertyName = "permission-name")]
        public string PermissionName { get; set; }
    }

    internal class PermissionInfoCollection
    {
        [JsonProperty(PropertyName = "items")]
        public List<PermissionInfo> Items { get; set; }
    }
}
