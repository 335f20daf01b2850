using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.FSPrinterV3
{
    /// <summary>
    /// The print service speaks JSON with camelCase names, enums by name and no null values.
    /// </summary>
    public class FSPrinterJsonSerializerFactory : IFSPrinterJsonSerializerFactory
    {
        public IJsonSerializerWrapper Create()
        {
            return new JsonSerializerWrapper(new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore,
                    Converters = {new StringEnumConverter()}
                });
        }
    }
}
