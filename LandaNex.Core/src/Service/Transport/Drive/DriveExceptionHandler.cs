/*
 * Turns an HTTP 500 response from the drive into a DriveException that carries the server's error
 * text and the response URI. Any other response is left alone.
 */
using System;
using System.Net;

using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

using IHttpExceptionHandler=TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http.IHttpExceptionHandler;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    [Obsolete("Use WebExceptionHandler")]
    public class DriveExceptionHandler : IHttpExceptionHandler
    {
        public DriveExceptionHandler(IJsonSerializerWrapper jsonSerializerWrapper)
        {
            this.jsonSerializerWrapper = jsonSerializerWrapper;
        }

        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            var response = (HttpWebResponse)webException.Response;
            // The body is parsed before the status is checked, so it is deserialized even for
            // statuses that end up ignored. The null-conditional below covers a body that yields
            // no object.
            var driveErrorResponse = jsonSerializerWrapper.DeserializeSafely<DriveErrorResponse>(responseData);
            // Only status 500 throws. A missing response or any other status returns without
            // throwing.
            if(response != null && response.StatusCode == HttpStatusCode.InternalServerError)
            {
                throw new DriveException($"Ошибка при работе с драйвом. StatusCode='{response.StatusCode}' Error='{driveErrorResponse?.Error}' Ответ от '{response.ResponseUri}'", webException);
            }
        }

        private readonly IJsonSerializerWrapper jsonSerializerWrapper;
    }
}
