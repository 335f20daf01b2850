/*
 * Turns one call's parameters into a full address and request settings, then hands them to the
 * connector, which does the sending, authentication and repeats.
 */
using System;
using System.Linq;
using System.Net;

namespace KE.API.Tools.Http
{
    public class HttpConnectorInvoker : IHttpConnectorInvoker
    {
        public HttpConnectorInvoker(IHttpConnectorBase connector, Uri rootUri)
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
            RootUri = rootUri ?? throw new ArgumentNullException(nameof(rootUri));
        }

        public Uri RootUri { get; }

        public HttpResult Invoke(IHttpRequestParams requestParams, byte[] content = null)
        {
            if(requestParams == null)
                throw new ArgumentNullException(nameof(requestParams));
            // The connector runs this callback inside CreateRequest for every attempt, including
            // repeats after authentication, so each new request gets these settings.
            return connector.Invoke(BuildUri(requestParams), content, request =>
                {
                    request.Method = requestParams.WebMethod ?? (content == null ? "GET" : "POST");
                    if(requestParams.ContentType != null)
                        request.ContentType = requestParams.ContentType;
                    if(requestParams.Accept != null)
                        request.Accept = requestParams.Accept;
                    // Custom headers are set after the connector's authorization headers, so one
                    // with the same name replaces them.
                    foreach(var header in requestParams.CustomHeaders)
                        request.Headers[header.Key] = header.Value;
                });
        }

        /// <summary>
        /// RootUri, then the remote method as one more path segment, then the arguments added to the query.
        /// </summary>
        private Uri BuildUri(IHttpRequestParams requestParams)
        {
            var builder = new UriBuilder(RootUri);
            if(!string.IsNullOrEmpty(requestParams.RemoteMethod))
                builder.Path = builder.Path.TrimEnd('/') + "/" + requestParams.RemoteMethod;
            var args = requestParams.Args.Select(a => Uri.EscapeDataString(a.Key) + "=" + Uri.EscapeDataString(a.Value ?? string.Empty)).ToArray();
            if(args.Length > 0)
            {
                var query = builder.Query.TrimStart('?');
                // The Query getter includes the leading '?', hence the trim. With root query v=1
                // and arg (id, "a b"), the query becomes v=1&id=a%20b, and a null value gives id=.
                builder.Query = (query.Length > 0 ? query + "&" : string.Empty) + string.Join("&", args);
            }
            return builder.Uri;
        }

        private readonly IHttpConnectorBase connector;
    }
}
