using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.KEService
{
    /// <summary>
    /// Gives the JSON serializer for the descriptions of the server's JSON services.
    /// </summary>
    public interface IKEServiceJsonSerializerFactory
    {
        IJsonSerializerWrapper Create();
    }
}
