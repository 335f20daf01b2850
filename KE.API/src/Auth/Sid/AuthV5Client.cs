/*
 * HTTP client for a two-step certificate login. AuthByCert posts the certificate bytes and
 * receives an approval request holding an encrypted key. ApproveCert posts the decrypted key to
 * the link from that request and receives a session id. Both methods attach an API-key header,
 * turn a WebException into its attached response so error status codes can be read, and map those
 * codes to typed success or error results. Response bodies are deserialized as JSON through the
 * injected serializer.
 */
using System;
using System.Net;
using KE.API.Tools.Http;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.Auth.Sid
{
    public class AuthV5Client : IAuthV5Client
    {
        public AuthV5Client(IHttpConnectorBase httpConnector,
                            IJsonSerializerWrapper jsonSerializer)
        {
            if (jsonSerializer == null)
                throw new ArgumentNullException("jsonSerializer");
            this.jsonSerializer = jsonSerializer;
            if (httpConnector == null)
                throw new ArgumentNullException("httpConnector");
            this.httpConnector = httpConnector;
        }

        /// <summary>
        /// Throws on a blank href or a null certificate. A failure that brings back no HTTP
        /// response becomes UnknownError instead of an exception.
        /// </summary>
        public AuthByCertResponse AuthByCert(string authServiceHref, byte[] certificate)
        {
            if (string.IsNullOrWhiteSpace(authServiceHref))
                throw new ArgumentNullOrWhitespaceException("authServiceHref");
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            log.Debug("AuthV5Client. AuthByCert request sending");
            var request = httpConnector.CreateRequest(new Uri(authServiceHref + "/authenticate-by-cert?free=false"), certificate, AppendApiKeyHeader);

            // using accepts a null response, which TryCastToHttpWebResponse then logs. Disposal
            // closes the response whether it came from success or from a WebException.
            using (var response = GetResponse(request))
            {
                var httpResponse = TryCastToHttpWebResponse(response);
                if (httpResponse == null)
                    return AuthByCertResponse.CreateError(AuthByCertError.UnknownError);

                log.Debug(string.Format("{0}. AuthByCert response code '{1}'", nameof(AuthV5Client), httpResponse.StatusCode));
                // 200 yields the approval request, 403 carries only an error code, 406 carries a
                // code plus a message, and every other status maps to UnknownError.
                switch (httpResponse.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return AuthByCertResponse.CreateSuccessful(Deserialize<ApproveRequestAuthV5>(httpResponse));
                    case HttpStatusCode.Forbidden:
                        return AuthByCertResponse.CreateError(Deserialize<ErrorAuthByCertV5>(httpResponse).Code);
                    case HttpStatusCode.NotAcceptable:
                        var errorAuthByCertAndMsgV5 = Deserialize<ErrorAuthByCertAndMsgV5>(httpResponse);
                        return AuthByCertResponse.CreateError(errorAuthByCertAndMsgV5.Code, errorAuthByCertAndMsgV5.Message);
                    default:
                        return AuthByCertResponse.CreateError(AuthByCertError.UnknownError);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as AuthByCert but has no 406 branch: 200 yields the session id
        /// from the result body, 403 an error code, and anything else UnknownError.
        /// </summary>
        public ApproveCertResponse ApproveCert(string approveCertHref, byte[] decryptedKey)
        {
            if (string.IsNullOrWhiteSpace(approveCertHref))
                throw new ArgumentNullOrWhitespaceException("approveCertHref");
            if (decryptedKey == null)
                throw new ArgumentNullException("decryptedKey");

            log.Debug("AuthV5Client. ApproveCert request sending");
            var request = httpConnector.CreateRequest(new Uri(approveCertHref), decryptedKey, AppendApiKeyHeader);
            using (var response = GetResponse(request))
            {
                var httpResponse = TryCastToHttpWebResponse(response);
                if (httpResponse == null)
                    return ApproveCertResponse.CreateError(ApproveCertError.UnknownError);

                log.Debug(string.Format("{0}. ApproveCert response code '{1}'", nameof(AuthV5Client), httpResponse.StatusCode));
                switch (httpResponse.StatusCode)
                {
                    case HttpStatusCode.OK:
                        // An OK body with an empty Sid still produces a result whose IsSuccessful
                        // is false.
                        return ApproveCertResponse.CreateSuccessful(Deserialize<AuthResultV5>(httpResponse).Sid);
                    case HttpStatusCode.Forbidden:
                        return ApproveCertResponse.CreateError(Deserialize<ErrorApproveCertV5>(httpResponse).Code);
                    default:
                        return ApproveCertResponse.CreateError(ApproveCertError.UnknownError);
                }
            }
        }

        /// <summary>
        /// Passed to CreateRequest as a callback so every outgoing request carries the API-key
        /// header.
        /// </summary>
        private void AppendApiKeyHeader(HttpWebRequest request)
        {
            var apiKey = "<api-key>";
            request.Headers.Add("X-Kontur-Apikey", apiKey);
        }

        /// <summary>
        /// Returns an HTTP error status as an ordinary response so the status switch can handle it.
        /// A WebException without a response, for example when no connection was made, returns
        /// null.
        /// </summary>
        private WebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return httpConnector.GetLoggedResponse(request);
            }
            catch (WebException webEx)
            {
                return webEx.Response;
            }
        }

        /// <summary>
        /// Logs whether the response was null or of a non-HTTP type, then returns null for both;
        /// callers map null to UnknownError.
        /// </summary>
        private HttpWebResponse TryCastToHttpWebResponse(WebResponse response)
        {
            var wr = response as HttpWebResponse;
            if (!(response is HttpWebResponse))
                log.Error(response == null ? "Auth response is null" : ("Auth response is not HttpWebResponse. Type is " + response.GetType().Name));
            return wr;
        }

        /// <summary>
        /// The body stream is disposed once the serializer has read it.
        /// </summary>
        private T Deserialize<T>(WebResponse response)
        {
            using (var stream = response.GetResponseStream())
                return jsonSerializer.Deserialize<T>(stream);
        }

        private static readonly ILog log = LogManager.GetLogger("Core");
        private readonly IHttpConnectorBase httpConnector;
        private readonly IJsonSerializerWrapper jsonSerializer;
    }
}
