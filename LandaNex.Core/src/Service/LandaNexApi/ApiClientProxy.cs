/*
 * Sends JSON requests over an injected HTTP connector and turns the responses into typed values.
 * Get and Post both go through GetResponseValue, which calls GetResponse and deserializes the
 * result's Data with the same serializer that encodes request bodies. Patch calls GetResponse
 * directly and keeps only the status code. Each request gets a new invoker for its URI and JSON
 * request parameters whose method name comes from the verb.
 */
using System;
using System.Net;
using System.Net.Http;

using JetBrains.Annotations;

using KE.API.Tools.Http;

using Kontur.LandaNex.Api.Client;

using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public class ApiClientProxy : IApiClientProxy
    {
        public ApiClientProxy(
            [NotNull] IHttpConnectorBase connector,
            [NotNull] IJsonSerializerWrapper jsonSerializer
        )
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public T Get<T>(Uri uri)
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            return GetResponseValue<T>(uri, HttpVerb.Get);
        }

        public TOut Post<TIn, TOut>(Uri uri, TIn value)
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            if(value == null)
                throw new ArgumentNullException(nameof(value));
            // The value is serialized to bytes before the request is sent, and the response body
            // is deserialized into TOut with the same serializer.
            return GetResponseValue<TOut>(uri, HttpVerb.Post, requestBody: jsonSerializer.Serialize(value));
        }
        
        public HttpResponseMessage Patch<TIn>(Uri uri, TIn value)
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            var response = GetResponse(uri, HttpVerb.Patch, requestBody: jsonSerializer.Serialize(value));
            // Only the numeric status code is kept, so the returned message has no body or headers
            // from the server's reply.
            return new HttpResponseMessage((HttpStatusCode)response.ResponseStatusCode);
        }

        private TOut GetResponseValue<TOut>(Uri uri, HttpVerb httpVerb, byte[] requestBody = null)
        {
            HttpResult result = GetResponse(uri, httpVerb, requestBody);
            return jsonSerializer.Deserialize<TOut>(result.Data);
        }

        private HttpResult GetResponse(Uri uri, HttpVerb httpVerb, byte[] requestBody = null)
        {
            var invoker = new HttpConnectorInvoker(connector, uri);
            IHttpRequestParams httpParams = HttpRequestParams.GetJsonHttpParams();
            // The verb's name becomes the web method, which lets this one helper serve GET, POST
            // and PATCH.
            httpParams.WebMethod = httpVerb.Name;
            return invoker.Invoke(httpParams, requestBody);
        }

        private readonly IHttpConnectorBase connector;
        private readonly IJsonSerializerWrapper jsonSerializer;
    }
}
