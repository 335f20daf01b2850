/*
 * Reads a JSON description through a one-off invoker rooted at the address, deserializes it and
 * keeps the result in a process-wide cache.
 */
using System;
using System.Collections.Concurrent;

using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.Tools.Http.Json
{
    public class JsonServiceDescriptionRetriever : IJsonServiceDescriptionRetriever
    {
        public JsonServiceDescriptionRetriever(IHttpConnectorBase httpConnector, IJsonSerializerWrapper jsonSerializer)
        {
            this.httpConnector = httpConnector ?? throw new ArgumentNullException(nameof(httpConnector));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public T Get<T>(Uri uri, IHttpRequestParams requestParams = null, bool useCache = false, bool throwOnError = true) where T : class
        {
            var key = typeof(T).FullName + " " + uri;
            if(useCache && cache.TryGetValue(key, out var cached))
                return (T)cached;
            try
            {
                var result = new HttpConnectorInvoker(httpConnector, uri).Invoke(requestParams ?? HttpRequestParams.GetJsonHttpParams());
                var description = jsonSerializer.Deserialize<T>(result.Data);
                // The result is stored even when useCache is false, so a later cached read gets
                // it.
                cache[key] = description;
                return description;
            }
            catch(Exception) when(!throwOnError)
            {
                // Reached only with throwOnError false: any failure, HTTP or deserialization, then
                // gives null and caches nothing.
                return null;
            }
        }

        /// <summary>
        /// Static, so all instances share it, and entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();
        private readonly IHttpConnectorBase httpConnector;
        private readonly IJsonSerializerWrapper jsonSerializer;
    }
}
