using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs
{
    /// <summary>
    /// Levels travel as the names "Read", "Edit" and "Send", so renaming a member changes what is
    /// sent and accepted.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AccessLevel
    {
        Read,
        Edit,
        Send
    }
}
