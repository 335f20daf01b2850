/*
 * Root client for the web editor API, exposing only a V1 client built with the relative path "v1"
 * from the shared URI getter, HTTP connector and JSON serializer wrapper.
 */
using KE.API.Tools.Http;
using KE.API.Tools.Http.Json;

using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api
{
    public class LandaNexWebEditorClient : IKELiteWebEditorClient
    {
        public LandaNexWebEditorClient(IJsonServiceDescriptionUriGetter uriGetter, IHttpConnectorBase httpConnector, IJsonSerializerWrapper jsonSerializerWrapper)
        {
            V1 = new LandaNexWebEditorV1Client("v1", uriGetter, httpConnector, jsonSerializerWrapper);
        }

        public IKELiteWebEditorV1Client V1 { get; }
    }
}
