/*
 * Wraps the remote check service's four operations as HTTP calls. Each call is built as a named
 * HttpRequestParams and sent through one HttpConnectorInvoker rooted at the given URI. The calls
 * follow one session: BeginSession sends the serialized certificate with the session id and
 * returns raw bytes. Every later call carries the same session id as an argument and the password
 * as a custom header. The class keeps no session state, so callers must hold the id and password
 * between calls.
 */
using System;
using System.Text;

using KE.API.Tools.Http;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    internal class CheckPfrDCService : ICheckPfrDCService
    {
        public CheckPfrDCService(IHttpConnector httpConnector, Uri checkServiceRootUri)
        {
            // The invoker is built once and shared by every call, so each operation name is
            // resolved against checkServiceRootUri.
            invoker = new HttpConnectorInvoker(httpConnector, checkServiceRootUri);
        }

        /// <summary>
        /// Sends the serialized certificate; the response holds the session password encrypted for
        /// that certificate.
        /// </summary>
        public byte[] BeginSession(Certificate certificate, string sessionId)
        {
            byte[] sertificateContent = certificate.Serialize();
            IHttpRequestParams requestParams = new HttpRequestParams("BeginSession").AddArg(sessionIdParam, sessionId);
            // The whole response is read into memory and returned still encrypted;
            // PfrDCCheckerServiceClient decrypts it.
            return invoker.Invoke(requestParams, sertificateContent).Data.ReadAllBytes();
        }

        public void StartCheck(string sessionId, string password, byte[] packContent)
        {
            // The package is uploaded gzip-compressed; the password goes in a header, not the
            // query.
            byte[] compressData = packContent.GZipCompress();
            IHttpRequestParams requestParams = new HttpRequestParams("StartCheckPack")
                .AddArg(sessionIdParam, sessionId)
                .AddCustomHeader(passwordHeader, password);
            // The upload's response is ignored; progress is known only from later GetCheckStatus
            // calls.
            invoker.Invoke(requestParams, compressData);
        }

        public CheckPfrDCStatus GetCheckStatus(string sessionId, string password)
        {
            IHttpRequestParams requestParams = new HttpRequestParams("GetCheckStatus")
                .AddArg(sessionIdParam, sessionId)
                .AddCustomHeader(passwordHeader, password);
            byte[] responce = invoker.Invoke(requestParams).Data.ReadAllBytes();
            // The status is read as ASCII text and parsed into CheckPfrDCStatus; unknown text
            // fails in ParseEnum.
            string status = responce.DecodeString(Encoding.ASCII);
            return status.ParseEnum<CheckPfrDCStatus>();
        }

        public CheckProtocolCollection GetProtocol(string sessionId, string password)
        {
            IHttpRequestParams requestParams = new HttpRequestParams("GetProtocolWithDetalizationError")
                .AddArg(sessionIdParam, sessionId)
                .AddCustomHeader(passwordHeader, password);
            // The protocol response is gzip-compressed XML.
            GZipDecompressedData data = new GZipDecompressedData(invoker.Invoke(requestParams).Data);
            var serializer = new CheckProtocolCollectionSerializer();
            // DeSerialize reads from the decompressing wrapper rather than from the raw response
            // data.
            return serializer.DeSerialize(data);
        }

        private readonly IHttpConnectorInvoker invoker;

        /// <summary>
        /// These two names are shared by every session-bound call, so changing one changes all
        /// three requests that use it.
        /// </summary>
        private const string sessionIdParam = "sessionId";
        private const string passwordHeader = "password";
    }
}
