/*
 * Wraps the shared HttpConnectorBase with this application's settings, proxy handling, request
 * headers and error translation. Every request built through Invoke or CreateRequest first gets
 * the user agent and the AU header for the current AbonentId and UserId, then the caller's own
 * change. When Invoke fails, the exception is logged. A WebException is then converted into a
 * KEWebServiceException carrying server info and a readable copy of the error body. Before that,
 * each registered exception handler, in registration order, gets a chance to throw its own more
 * specific exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using JetBrains.Annotations;
using KE.API.Auth.Common;
using KE.API.Auth.Tools;
using KE.API.Tools;
using KE.API.Tools.Http;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http.AbonentsService;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using IAuthenticator = KE.API.Auth.Authenticators.IAuthenticator;
using IHttpLogger = KE.API.Tools.Http.IHttpLogger;
using WebException = System.Net.WebException;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class HttpConnector : IHttpConnector, IHttpConnectorBase
    {
        private static readonly ILog log = LogManager.GetLogger("WinHttp");
        /// <summary>
        /// Called on every failed Invoke. The default is LogException, and the last constructor
        /// lets callers pass their own.
        /// </summary>
        private readonly Action<Uri, Exception> logException;
        private readonly IUserAgentBinder userAgentBinder;
        private readonly IAUHeaderBinder externAuHeaderBinder;
        private readonly IList<IHttpExceptionHandler> exceptionHandlers = new List<IHttpExceptionHandler>();
        private readonly HttpConnectorBase connectorBase;
        private readonly WebProxyProviderCustom webProxyProvider;
        private readonly HttpLogger logger;

        /// <summary>
        /// Uses the global core settings and the default user agent and AU header binders.
        /// </summary>
        public HttpConnector(IAuthenticationExceptionDetector authenticationExceptionDetector, IAuthenticator authenticator)
            : this(LandaNexCoreSettingsProvider.Instance.Settings, authenticationExceptionDetector, authenticator, null, null)
        {
        }

        public HttpConnector(IConnectionSetting connectionSetting, IAuthenticationExceptionDetector authenticationExceptionDetector, IAuthenticator authenticator, IUserAgentBinder userAgentBinder = null, IAUHeaderBinder externAuHeaderBinder = null)
            : this(connectionSetting, authenticationExceptionDetector, authenticator, LogException, userAgentBinder, externAuHeaderBinder)
        {
        }

        /// <summary>
        /// connectionSetting feeds both the proxy accessor and the connector timeout. The proxy
        /// provider is handed to the base connector here, and the SuppressUI and certificate
        /// setters below write to these same provider and logger instances.
        /// </summary>
        public HttpConnector(IConnectionSetting connectionSetting, IAuthenticationExceptionDetector authenticationExceptionDetector, IAuthenticator authenticator, Action<Uri, Exception> logException, IUserAgentBinder userAgentBinder = null, IAUHeaderBinder externAuHeaderBinder = null)
        {
            this.logException = logException;
            this.userAgentBinder = userAgentBinder ?? new UserAgentBinder();
            this.externAuHeaderBinder = externAuHeaderBinder ?? new AUHeaderBinder();

            var proxySettingAccessor = new ProxySettingAccessor(connectionSetting);
            webProxyProvider = new WebProxyProviderCustom(proxySettingAccessor);
            logger = new HttpLogger(log);
            connectorBase = new HttpConnectorBase(authenticationExceptionDetector, authenticator, logger, connectionSetting.Advanced.Timeout);
            connectorBase.WebProxyProvider = webProxyProvider;
        }

        public HttpResult Invoke(Uri uri, byte[] requestData = null, Action<HttpWebRequest> changeHttpWebRequest = null)
        {
            try
            {
                return connectorBase.Invoke(uri, requestData, WrapChangeHttpWebRequestAction(changeHttpWebRequest));
            }
            catch (Exception ex)
            {
                logException(uri, ex);
                // For a WebException, WrapWebException throws on every path, so the rethrow below
                // is reached only for other exceptions, which leave unchanged after logging.
                if (ex is WebException)
                    WrapWebException(uri, (WebException)ex);
                throw;
            }
        }

        /// <summary>
        /// Builds a request with the same header wrapping as Invoke, but without logging or
        /// exception translation.
        /// </summary>
        public HttpWebRequest CreateRequest(Uri uri, byte[] requestData, Action<HttpWebRequest> changeHttpWebRequest)
        {
            return connectorBase.CreateRequest(uri, requestData, WrapChangeHttpWebRequestAction(changeHttpWebRequest));
        }

        public WebResponse GetLoggedResponse(HttpWebRequest httpWebRequest)
        {
            return connectorBase.GetLoggedResponse(httpWebRequest);
        }

        /// <summary>
        /// Setting this replaces the provider on the base connector, while SuppressUI keeps writing
        /// to the provider created in the constructor.
        /// </summary>
        public KE.API.Tools.Http.IWebProxyProvider WebProxyProvider
        {
            get => connectorBase.WebProxyProvider;
            set => connectorBase.WebProxyProvider = value;
        }

        /// <summary>
        /// Handlers run in the order added, on every WebException raised inside Invoke.
        /// </summary>
        public void AddExceptionHandler([NotNull] IHttpExceptionHandler exceptionHandler)
        {
            exceptionHandlers.Add(exceptionHandler);
        }

        public bool SuppressUI
        {
            set => webProxyProvider.SuppressUI = value;
        }

        public string CertSerialNumber
        {
            set => logger.CertSerialNumber = value;
        }

        public string CertThumbprint
        {
            set => logger.CertThumbprint = value;
        }

        /// <summary>
        /// Read each time a wrapped action runs, so changes affect every request built afterwards.
        /// </summary>
        public Guid AbonentId { get; set; }
        public Guid UserId { get; set; }

        private static void LogException(Uri uri, Exception exception)
        {
            log.Error("Ошибка при обращении по адресу: " + uri, exception);
        }

        /// <summary>
        /// The body is read from the response stream once, and the same bytes go to every handler
        /// and to the final text conversion.
        /// </summary>
        private void WrapWebException(Uri uri, WebException webException)
        {
            WebHeaderCollection webHeaders = null;
            var response = webException.Response;
            byte[] responseData = null;
            // Falls back to text/plain when there is no response or it gives no content type, so
            // the body is then decoded as UTF-8 text.
            var responseContentType = response != null && !string.IsNullOrEmpty(response.ContentType) ? response.ContentType : "text/plain";
            if (response != null)
            {
                webHeaders = new WebHeaderCollection
                    {
                        response.Headers
                    };
                using (var responseStream = response.GetResponseStream())
                {
                    if (responseStream != null)
                        responseData = StreamConverter.ToArray(responseStream);
                }
            }
            // Server info keeps the URI only up to its path, dropping query and fragment.
            var server = new ServerInfo(new Uri(uri.GetLeftPart(UriPartial.Path)), webHeaders);
            var authenticationException = webException.FindInnerException<AuthenticationException>();
            // When an AuthenticationException is found, the handlers are skipped and no body text
            // is attached.
            if (authenticationException != null)
                throw new KEWebServiceException(authenticationException, server, null);
            var responseString = GetResponseString(responseData, responseContentType);
            try
            {
                // A handler reports a specific error by throwing. If every handler returns
                // normally, the generic exception at the end is thrown.
                exceptionHandlers.ForEach(handler => handler.OnExceptionReceived(webException, responseData));
            }
            catch (HttpServiceException ex)
            {
                // This flag lets a handler's exception escape as it is. Otherwise it is wrapped,
                // and the body text is attached only if the handler did not mark the response as
                // handled, as KEAbonentsExceptionHandler does.
                if (ex.DoNotWrapInKEWebServiceException)
                    throw;
                var str = ex.ResponseHandled ? null : responseString;
                throw new KEWebServiceException(ex, server, str);
            }
            catch (Exception ex)
            {
                // Any other exception from a handler is wrapped together with the body text.
                throw new KEWebServiceException(ex, server, responseString);
            }
            throw new KEWebServiceException(webException, server, responseString);
        }

        private string GetResponseString(byte[] responseData, string contentType)
        {
            if (responseData == null)
            {
                log.Warn("Server error response in empty.");
                return null;
            }
            contentType = contentType ?? string.Empty;
            if (contentType.StartsWith("application/xml"))
                return GetResponseXmlString(responseData);
            if (contentType.StartsWith("application/json"))
                return GetResponseJsonString(responseData);
            return GetResponsePlainTextString(responseData);
        }

        /// <summary>
        /// Formats the body through XmlFormatter. A malformed body is logged with its raw text and
        /// yields null, so the wrapped exception carries no body string.
        /// </summary>
        private string GetResponseXmlString(byte[] responseData)
        {
            using (var responseContent = new TelnoVik.GARLENOR.Core.BinaryData(responseData))
            {
                try
                {
                    var formatter = new XmlFormatter();
                    return formatter.Format(responseContent);
                }
                catch (Exception e)
                {
                    log.Warn("Incorrect server error response (expected XML): " + GetResponsePlainTextString(responseData), e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Re-serializes JSON compactly with Formatting.None, so { "a" : 1 } becomes {"a":1}.
        /// Invalid JSON is logged and yields null.
        /// </summary>
        private string GetResponseJsonString(byte[] responseData)
        {
            var responseString = GetResponsePlainTextString(responseData);
            try
            {
                return JToken.Parse(responseString).ToString(Formatting.None);
            }
            catch (Exception e)
            {
                log.Warn("Incorrect server error response (expected JSON): " + responseString, e);
                return null;
            }
        }

        /// <summary>
        /// Decodes as UTF-8 whatever charset the content type names.
        /// </summary>
        private string GetResponsePlainTextString(byte[] responseData)
        {
            return Encoding.UTF8.GetString(responseData);
        }

        /// <summary>
        /// Order matters: the default user agent and AU header are set first, so the caller's
        /// action runs last and can override them.
        /// </summary>
        private Action<HttpWebRequest> WrapChangeHttpWebRequestAction(Action<HttpWebRequest> changeHttpWebRequest)
        {
            return request =>
            {
                userAgentBinder.SetUserAgentOf(request);
                externAuHeaderBinder.SetAUHeader(request, AbonentId, UserId);
                changeHttpWebRequest?.Invoke(request);
            };
        }
    }
}
