/*
 * Adapts the KE SOAP proxy to IWebServiceInvoker, adding authentication, logging and extra
 * headers. Each call asks the authenticator for authorization headers, stores them in a field and
 * invokes the method. GetWebRequest, which the base proxy calls while invoking, adds the user
 * agent, the abonent and user header and those stored headers to the outgoing request.
 * GetWebResponse keeps a copy of the response headers and logs the exchange.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Tools.Http;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Soap
{
    public class KeWebServiceProxyWrapper : KEWebServiceProxy, IWebServiceInvoker
    {

        private IUserAgentBinder userAgentBinder;
        private IAUHeaderBinder iauHeaderBinder;
        private readonly IAuthenticator authenticator;


        /// <summary>
        /// Данные об аутентификации в HTTP-заголовках
        /// </summary>
        private AuthorizationHeader[] authorizationHeaders;

        public KeWebServiceProxyWrapper([NotNull] IAuthenticator authenticator)
        {
            this.authenticator = authenticator ?? throw new ArgumentNullException("authenticator");
        }

        #region Soap

        public object InvokeMethod(string methodName, params object[] args)
        {
            return InvokePublic(methodName, args);
        }

        /// <summary>
        /// On a SoapException the authenticator is asked again with the flag true; if it returns
        /// any headers, the call is retried once. The retry runs inside the catch block, so its own
        /// failure propagates without the error log. Other exceptions are logged and rethrown. The
        /// first element of the result array is returned, or null when the array is empty.
        /// </summary>
        public object InvokePublic(string name, object[] args)
        {
            object[] result;
            try
            {
                WebLogHelper.LogSoapRequest(log, name, args);
                // Must be set before Invoke, because GetWebRequest reads this field when the base
                // proxy builds the request.
                authorizationHeaders = authenticator.Authenticate(false);
                result = Invoke(name, args);
            }
            catch(System.Web.Services.Protocols.SoapException soapException)
            {
                authorizationHeaders = authenticator.Authenticate(true);

                if(authorizationHeaders != null && authorizationHeaders.Length > 0)
                {
                    log.Info("Требуется аутентификация");
                    result = Invoke(name, args);
                }
                else
                {
                    log.Error("Ошибка SOAP: ", soapException);
                    throw;
                }
            }
            catch(Exception e)
            {
                log.Error("Ошибка: ", e);
                throw;
            }
            return result.Length == 0 ? null : result[0];
        }

        /// <summary>
        /// Holds the headers of the most recent response; null until one has been received.
        /// </summary>
        [CanBeNull]
        public WebHeaderCollection ResponseHeaders { get; private set; }

        public Guid AbonentId { get; set; }
        public Guid UserId { get; set; }

        /// Used by the generated Web Service Proxy methods to create the WebRequest that gets passed to the Web Service.
        /// This method is also used for asynchronous calls. 
        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            WebRequest webRequest = base.GetWebRequest(uri);

            UserAgentBinder.SetUserAgentOf(webRequest);
            iAUHeaderBinder.SetAUHeader(webRequest, AbonentId, UserId);

            SetAuthorizationHeaders(webRequest);

            return webRequest;
        }

        protected override System.Net.WebResponse GetWebResponse(System.Net.WebRequest request)
        {
            WebLogHelper.LogWebRequestWithHeaders(log, request);
            WebResponse response = base.GetWebResponse(request);
            // Copies the entries into a new collection rather than keeping the response's own
            // collection.
            ResponseHeaders = new WebHeaderCollection {response.Headers};
            WebLogHelper.LogWebResponseWithHeaders(log, response, true);
            return response;
        }

        private void SetAuthorizationHeaders(System.Net.WebRequest webRequest)
        {
            if (authorizationHeaders == null) return;

            foreach (var header in authorizationHeaders)
            {
                webRequest.Headers.Add(header.Name, header.Value);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Both binders are created on first use and then reused by this instance.
        /// </summary>
        private IUserAgentBinder UserAgentBinder { get { return userAgentBinder ?? (userAgentBinder = new UserAgentBinder()); } }
        private IAUHeaderBinder iAUHeaderBinder { get { return iauHeaderBinder ?? (iauHeaderBinder = new AUHeaderBinder()); } }

        #endregion


        private static readonly ILog log = LogManager.GetLogger("Soap");
    }
}
