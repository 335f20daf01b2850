using System;
using System.IO;
using System.Net;
using System.Text;

using Diadoc.Api.Cryptography;
using Diadoc.Api.Proto;
using Diadoc.Api.Proto.Events;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Diadoc.Api
{
    /// <summary>
    /// HTTP client of the e-document service, JSON with camelCase names (byte arrays as base64). Every request
    /// carries the header Authorization: DiadocAuth ddauth_api_client_id={apiClientId}, and once authenticated
    /// also ",ddauth_token={token}". Routes, relative to the API URL:
    ///   POST Authenticate                 body the certificate (DER, application/octet-stream)
    ///                                     -> 200 the token (UTF-8) encrypted to that certificate (CMS enveloped data)
    ///   GET  GetBox?boxId={boxId}         -> 200 Box, 404 for an unknown box
    ///   POST PostMessage                  body MessageToPost (with token) -> 200 Message
    /// An error status comes back as a WebException.
    /// </summary>
    public class DiadocApi
    {
        public DiadocApi(string apiClientId, string apiUrl, WinApiCrypt crypt)
        {
            this.apiClientId = apiClientId ?? throw new ArgumentNullException(nameof(apiClientId));
            this.apiUrl = new Uri((apiUrl ?? throw new ArgumentNullException(nameof(apiUrl))).TrimEnd('/') + "/");
            this.crypt = crypt ?? throw new ArgumentNullException(nameof(crypt));
        }

        /// <summary>
        /// Signs in with the certificate of the current user's store that has the thumbprint; returns the token.
        /// </summary>
        public string Authenticate(string certificateThumbprint)
        {
            var certificate = crypt.FindCertificate(certificateThumbprint);
            var encryptedToken = Send("POST", "Authenticate", null, certificate, "application/octet-stream");
            return Encoding.UTF8.GetString(crypt.Decrypt(encryptedToken));
        }

        public Box GetBox(string boxId)
        {
            return FromJson<Box>(Send("GET", "GetBox?boxId=" + Uri.EscapeDataString(boxId ?? string.Empty), null, null, null));
        }

        public Message PostMessage(string authToken, MessageToPost message)
        {
            if(message == null)
                throw new ArgumentNullException(nameof(message));
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message, jsonSettings));
            return FromJson<Message>(Send("POST", "PostMessage", authToken, body, "application/json"));
        }

        public void SetProxyCredentials(NetworkCredential credentials)
        {
            proxyCredentials = credentials;
        }

        /// <summary>
        /// Null or empty: no proxy (when the system proxy is not used).
        /// </summary>
        public void SetProxyUri(string uri)
        {
            proxyUri = string.IsNullOrEmpty(uri) ? null : new Uri(uri);
        }

        public void EnableSystemProxyUsage()
        {
            useSystemProxy = true;
        }

        public void DisableSystemProxyUsage()
        {
            useSystemProxy = false;
        }

        private byte[] Send(string method, string pathAndQuery, string authToken, byte[] body, string contentType)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(apiUrl, pathAndQuery));
            request.Method = method;
            request.Accept = "application/json";
            request.Headers[HttpRequestHeader.Authorization] = "DiadocAuth ddauth_api_client_id=" + apiClientId + (authToken == null ? string.Empty : ",ddauth_token=" + authToken);
            request.Proxy = GetProxy();
            if(body != null)
            {
                request.ContentType = contentType;
                request.ContentLength = body.Length;
                using(var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            using(var response = request.GetResponse())
            using(var stream = response.GetResponseStream())
            using(var result = new MemoryStream())
            {
                stream?.CopyTo(result);
                return result.ToArray();
            }
        }

        private IWebProxy GetProxy()
        {
            var proxy = useSystemProxy ? WebRequest.GetSystemWebProxy() : proxyUri == null ? null : new WebProxy(proxyUri);
            if(proxy != null && proxyCredentials != null)
                proxy.Credentials = proxyCredentials;
            return proxy;
        }

        private static T FromJson<T>(byte[] json)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(json), jsonSettings);
        }

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings {ContractResolver = new CamelCasePropertyNamesContractResolver()};

        private readonly string apiClientId;
        private readonly Uri apiUrl;
        private readonly WinApiCrypt crypt;
        private NetworkCredential proxyCredentials;
        private Uri proxyUri;
        private bool useSystemProxy = true;
    }
}
