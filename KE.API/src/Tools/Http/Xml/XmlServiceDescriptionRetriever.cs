/*
 * Downloads a service description over HTTP and deserializes it from XML into the requested type,
 * keeping results in one process-wide static cache keyed by type and address. Each successful read
 * stores its result, whether or not the caller asked for the cache, but the cache is only read
 * when useCache is set.
 */
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace KE.API.Tools.Http.Xml
{
    public class XmlServiceDescriptionRetriever : IXmlServiceDescriptionRetriever
    {
        public XmlServiceDescriptionRetriever(IHttpConnectorBase httpConnector)
        {
            this.httpConnector = httpConnector ?? throw new ArgumentNullException(nameof(httpConnector));
        }

        public T Get<T>(Uri uri, IHttpRequestParams requestParams = null, bool useCache = false, bool throwOnError = true) where T : class
        {
            // The key joins the type's full name and the address, so one address read as two types
            // gives two separate entries.
            var key = typeof(T).FullName + " " + uri;
            if(useCache && cache.TryGetValue(key, out var cached))
                return (T)cached;
            try
            {
                var result = new HttpConnectorInvoker(httpConnector, uri).Invoke(requestParams ?? HttpRequestParams.GetXmlHttpParams());
                T description;
                using(var stream = result.Data.GetStream())
                    description = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                cache[key] = description;
                return description;
            }
            catch(Exception) when(!throwOnError)
            {
                return null;
            }
        }

        private static readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();
        private readonly IHttpConnectorBase httpConnector;
    }
}
