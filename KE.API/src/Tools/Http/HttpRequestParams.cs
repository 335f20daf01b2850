/*
 * Collects one call's settings for HttpConnectorInvoker; the Add methods return the same instance
 * so calls can be chained.
 */
using System.Collections.Generic;

namespace KE.API.Tools.Http
{
    public class HttpRequestParams : IHttpRequestParams
    {
        /// <summary>
        /// A null or empty RemoteMethod adds no path segment, so the call goes to the root address
        /// itself.
        /// </summary>
        public HttpRequestParams(string remoteMethod = null)
        {
            RemoteMethod = remoteMethod;
        }

        /// <summary>
        /// Each call makes a new instance, so arguments added to it never reach other callers.
        /// </summary>
        public static IHttpRequestParams GetJsonHttpParams()
        {
            return new HttpRequestParams {ContentType = "application/json", Accept = "application/json"};
        }

        public static IHttpRequestParams GetXmlHttpParams()
        {
            return new HttpRequestParams {ContentType = "application/xml", Accept = "application/xml"};
        }

        public string WebMethod { get; set; }

        public string RemoteMethod { get; }

        public string ContentType { get; set; }

        public string Accept { get; set; }

        public IEnumerable<KeyValuePair<string, string>> Args => args;

        public IEnumerable<KeyValuePair<string, string>> CustomHeaders => customHeaders;

        public IHttpRequestParams AddArg(string name, string value)
        {
            args.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public IHttpRequestParams AddCustomHeader(string name, string value)
        {
            customHeaders.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        /// <summary>
        /// The lists keep insertion order and allow repeats. Adding id twice puts id twice in the
        /// query, and for a repeated header name the last value wins.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> args = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> customHeaders = new List<KeyValuePair<string, string>>();
    }
}
