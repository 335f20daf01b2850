/*
 * Supplies Newtonsoft.Json serializer settings for calls to a named JSON service.
 */
using Newtonsoft.Json;

namespace KE.API.Tools.Json
{
    public interface IJsonSerializerSettingsFactory
    {
        JsonSerializerSettings CreateFor(ServiceName serviceName);
    }
}
