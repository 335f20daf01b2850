/*
 * Invoke runs each exchange: it fills authorizationHeaders, then Send builds the request with
 * CreateRequest and reads it through GetLoggedResponse, and a proxy or authentication refusal
 * leads to one more Send. The headers live in a field, so later requests carry them until a
 * refusal replaces them.
 */
using System;
using System.IO;
using System.Net;

using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Auth.Tools;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// The HTTP transport over HttpWebRequest: adds the authenticator's headers (before the first attempt when it
    /// can, otherwise after the service refused), goes through the proxy the provider gives, repeats a request
    /// once after new credentials, and logs each exchange.
    /// </summary>
    public class HttpConnectorBase : IHttpConnectorBase
    {
        /// <summary>
        /// The detector and authenticator are required, and a null logger turns logging off.
        /// timeout is in milliseconds, and zero or less keeps HttpWebRequest's defaults.
        /// </summary>
        public HttpConnectorBase(IAuthenticationExceptionDetector authenticationExceptionDetector, IAuthenticator authenticator, IHttpLogger logger, int timeout)
        {
            this.authenticationExceptionDetector = authenticationExceptionDetector ?? throw new ArgumentNullException(nameof(authenticationExceptionDetector));
            this.authenticator = authenticator ?? throw new ArgumentNullException(nameof(authenticator));
            this.logger = logger;
            this.timeout = timeout;
        }

        public IWebProxyProvider WebProxyProvider { get; set; }

        public HttpResult Invoke(Uri uri, byte[] requestData = null, Action<HttpWebRequest> changeHttpWebRequest = null)
        {
            // This runs once per instance: after headers are set it is skipped, and only the
            // refusal path below refreshes them.
            if(authenticator.SupportsPreAuthentication && authorizationHeaders == null)
                authorizationHeaders = authenticator.Authenticate(false);
            try
            {
                return Send(uri, requestData, changeHttpWebRequest);
            }
            catch(WebException exception) when(IsProxyAuthenticationRequired(exception) && WebProxyProvider.TryAuthenticate())
            {
                // The filters run in order, and TryAuthenticate is called only for a 407 when a
                // proxy provider is set. The repeat is outside the try, so a second refusal
                // reaches the caller.
                return Send(uri, requestData, changeHttpWebRequest);
            }
            catch(WebException exception) when(authenticationExceptionDetector.IsAuthenticationException(exception))
            {
                // The authenticator gets the refused headers together with the exception. Null or
                // empty means it has no new ones; the thrown WebException keeps the original
                // status and response.
                authorizationHeaders = authenticator.Authenticate(authorizationHeaders, exception);
                if(authorizationHeaders == null || authorizationHeaders.Length == 0)
                    throw new WebException(exception.Message, new AuthenticationException("Не удалось пройти аутентификацию на " + uri, exception), exception.Status, exception.Response);
                return Send(uri, requestData, changeHttpWebRequest);
            }
        }

        public HttpWebRequest CreateRequest(Uri uri, byte[] requestData, Action<HttpWebRequest> changeHttpWebRequest)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // The method is set from the body before the callback runs, so a callback such as
            // HttpConnectorInvoker's can replace it.
            request.Method = requestData == null ? "GET" : "POST";
            // One value sets both timeouts; 30000 means 30 seconds for the whole request and for
            // each stream read or write.
            if(timeout > 0)
                request.Timeout = request.ReadWriteTimeout = timeout;
            if(WebProxyProvider != null)
                request.Proxy = WebProxyProvider.GetWebProxy(uri);
            if(authorizationHeaders != null)
                foreach(var header in authorizationHeaders)
                    request.Headers[header.Name] = header.Value;
            // The callback runs after the authorization headers, so a header it sets with the same
            // name wins. It runs before the body is written because HttpWebRequest rejects header
            // changes once the request stream is open.
            changeHttpWebRequest?.Invoke(request);
            if(requestData != null)
            {
                request.ContentLength = requestData.Length;
                using(var stream = request.GetRequestStream())
                    stream.Write(requestData, 0, requestData.Length);
            }
            return request;
        }

        public WebResponse GetLoggedResponse(HttpWebRequest httpWebRequest)
        {
            logger?.LogRequest(httpWebRequest);
            try
            {
                var response = httpWebRequest.GetResponse();
                logger?.LogResponse(httpWebRequest, response);
                return response;
            }
            catch(WebException exception)
            {
                // exception.Response is null when no answer arrived, as on a timeout; throw keeps
                // the original stack.
                logger?.LogResponse(httpWebRequest, exception.Response);
                throw;
            }
        }

        private HttpResult Send(Uri uri, byte[] requestData, Action<HttpWebRequest> changeHttpWebRequest)
        {
            var request = CreateRequest(uri, requestData, changeHttpWebRequest);
            using(var response = (HttpWebResponse)GetLoggedResponse(request))
            using(var stream = response.GetResponseStream())
            using(var body = new MemoryStream())
            {
                stream?.CopyTo(body);
                return new HttpResult(uri, (int)response.StatusCode, response.Headers, new MemoryData(body.ToArray()));
            }
        }

        private bool IsProxyAuthenticationRequired(WebException exception)
        {
            // A provider is required because Invoke calls WebProxyProvider.TryAuthenticate as soon
            // as this returns true.
            return WebProxyProvider != null && (exception.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.ProxyAuthenticationRequired;
        }

        private readonly IAuthenticationExceptionDetector authenticationExceptionDetector;
        private readonly IAuthenticator authenticator;
        private readonly IHttpLogger logger;
        private readonly int timeout;
        /// <summary>
        /// Null until pre-authentication or a refusal sets it.
        /// </summary>
        private AuthorizationHeader[] authorizationHeaders;
    }
}
