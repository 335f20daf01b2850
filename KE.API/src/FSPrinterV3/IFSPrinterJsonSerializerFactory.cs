/*
 * Creates the JSON serializer used to talk with the print service.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.FSPrinterV3
{
    public interface IFSPrinterJsonSerializerFactory
    {
        IJsonSerializerWrapper Create();
    }
}
