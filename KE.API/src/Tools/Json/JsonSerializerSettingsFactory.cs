using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace KE.API.Tools.Json
{
    /// <summary>
    /// Both services speak JSON with camelCase names (reading ignores case anyway) and leave out null values.
    /// </summary>
    public class JsonSerializerSettingsFactory : IJsonSerializerSettingsFactory
    {
        public JsonSerializerSettings CreateFor(ServiceName serviceName)
        {
            return new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore
                };
        }
    }
}
