/*
 * Gives a JSON serializer built with no custom settings, unlike the print service's camelCase one.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.KEService
{
    public class KEServiceJsonSerializerFactory : IKEServiceJsonSerializerFactory
    {
        public IJsonSerializerWrapper Create()
        {
            return new JsonSerializerWrapper();
        }
    }
}
