/*
 * Converts a WebException and its response body into an HttpServiceException; OnExceptionReceived
 * never returns normally.
 */
using System.Net;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class WebExceptionHandler : IWebExceptionHandler
    {
        public WebExceptionHandler([NotNull] IJsonSerializerWrapper serializer)
        {
            this.serializer = serializer ?? throw new System.ArgumentNullException("serializer");
        }

        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            // Only a Message field is read from the body. When deserialization gives null or a
            // blank message, the exception is built without a custom message.
            var result = serializer.DeserializeSafely<ResponseWithMessage>(responseData);
            
            if(!string.IsNullOrWhiteSpace(result?.Message))
            {
                throw new HttpServiceException(webException, responseData, result.Message);
            }

            throw new HttpServiceException(webException, responseData);
        }

        private readonly IJsonSerializerWrapper serializer;

        /// <summary>
        /// Private shape holding only the field this handler reads.
        /// </summary>
        private class ResponseWithMessage
        {
            public string Message { get; set; }
        }
    }
}
