/*
 * Version 1 of the web editor API. It exposes a document controller client whose relative path is
 * relsPath plus "/document-controller", for example "v1/document-controller" when the root client
 * builds it.
 */
using KE.API.Tools.Http;
using KE.API.Tools.Http.Json;

using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1
{
    public class LandaNexWebEditorV1Client : IKELiteWebEditorV1Client
    {
        public LandaNexWebEditorV1Client(string relsPath, IJsonServiceDescriptionUriGetter uriGetter, IHttpConnectorBase httpConnector, IJsonSerializerWrapper jsonSerializerWrapper)
        {
            DocumentControllerClient = new DocumentControllerClient(relsPath + "/document-controller", uriGetter, httpConnector, jsonSerializerWrapper);
        }

        public IDocumentControllerClient DocumentControllerClient { get; }
    }
}
