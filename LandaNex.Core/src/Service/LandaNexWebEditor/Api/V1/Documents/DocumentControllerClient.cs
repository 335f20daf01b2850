/*
 * Calls two document endpoints of the web editor JSON API. Each method resolves a URL template
 * from the service description under relsPath and fills its placeholders. It then sends the
 * request through an HttpConnectorInvoker with JSON parameters and deserializes the response data
 * into a Document.
 */
using JetBrains.Annotations;

using KE.API.Tools.Http;
using KE.API.Tools.Http.Json;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using Document = TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs.Document;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents
{
    public class DocumentControllerClient : IDocumentControllerClient
    {
        public DocumentControllerClient(
            [NotNull] string relsPath,
            [NotNull] IJsonServiceDescriptionUriGetter uriGetter, 
            [NotNull] IHttpConnectorBase httpConnector, 
            [NotNull] IJsonSerializerWrapper jsonSerializerWrapper)
        {
            this.relsPath = relsPath;
            this.uriGetter = uriGetter;
            this.httpConnector = httpConnector;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
        }

        [NotNull]
        public Document Post([NotNull] IAccount account, [NotNull] DocumentPostingRequestBody requestBody)
        {
            // The address comes from the service description by relation name, not from code, and
            // only the accountKey placeholder is filled here.
            var urlTemplate = uriGetter.Get(relsPath + "/post-document").ToString();
            var url = Template
                .Fill(urlTemplate)
                .With("accountKey", account.GetAccountKey().ToString())
                .Result;

            var invoker = new HttpConnectorInvoker(httpConnector, new System.Uri(url));
            var httpParams = HttpRequestParams.GetJsonHttpParams();
            // The request body is serialized by the same wrapper that later reads the response.
            var body = jsonSerializerWrapper.Serialize(requestBody);
            var httpResult = invoker.Invoke(httpParams, body);

            return jsonSerializerWrapper.Deserialize<Document>(httpResult.Data);
        }

        [NotNull]
        public Document Get(IAccount account, System.Guid id)
        {
            // Both the account key and the document id are substituted into the template, the id
            // via ToNString.
            var urlTemplate = uriGetter.Get(relsPath + "/get-document").ToString();
            var url = Template
                .Fill(urlTemplate)
                .With("accountKey", account.GetAccountKey().ToString())
                .With("documentId", id.ToNString())
                .Result;

            var invoker = new HttpConnectorInvoker(httpConnector, new System.Uri(url));
            var httpParams = HttpRequestParams.GetJsonHttpParams();
            // No body is sent; the request parameters come from the same JSON factory that Post
            // uses.
            var httpResult = invoker.Invoke(httpParams, null);

            return jsonSerializerWrapper.Deserialize<Document>(httpResult.Data);
        }

        private readonly string relsPath;
        private readonly IJsonServiceDescriptionUriGetter uriGetter;
        private readonly IHttpConnectorBase httpConnector;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;
    }
}
