/*
 * Extracts a structured service error (number, message, code) from an HTTP error body. Parse looks
 * for an error object, choosing the JSON deserializer or the dedicated error serializer by content
 * type. It then decodes the number and message through the URN decoder and keeps the code as it
 * is. When no error object is found, it returns an empty response marked invalid instead of
 * throwing, which lets callers such as KEAbonentsExceptionHandler fall back on the status code
 * alone.
 */
using JetBrains.Annotations;
using KE.API.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class KEHttpServiceExceptionResponseParser
    {
        private readonly IJsonSerializerWrapper jsonSerializer;
        private readonly IHttpServiceErrorSerializer httpServiceErrorSerializer;
        private readonly IKELiteUrnDecoder urnDecoder;

        public KEHttpServiceExceptionResponseParser([NotNull] IJsonSerializerWrapper jsonSerializer, [NotNull] IHttpServiceErrorSerializer httpServiceErrorSerializer, [NotNull] IKELiteUrnDecoder urnDecoder)
        {
            if (jsonSerializer == null)
                throw new System.ArgumentNullException("jsonSerializer");
            if (httpServiceErrorSerializer == null)
                throw new System.ArgumentNullException("httpServiceErrorSerializer");
            if (urnDecoder == null)
                throw new System.ArgumentNullException("urnDecoder");
            this.jsonSerializer = jsonSerializer;
            this.httpServiceErrorSerializer = httpServiceErrorSerializer;
            this.urnDecoder = urnDecoder;
        }

        public KEHttpServiceExceptionResponse Parse(byte[] responseData, string contentType)
        {
            var error = FindHttpServiceError(responseData, contentType);
            // All three strings are empty and the valid flag is false.
            if (error == null)
                return new KEHttpServiceExceptionResponse(string.Empty, string.Empty, string.Empty, false);
            var number = urnDecoder.Decode(error.Number);
            var message = urnDecoder.Decode(error.Message);
            var code = error.Code;
            return new KEHttpServiceExceptionResponse(number, message, code, true);
        }

        private HttpServiceError FindHttpServiceError(byte[] responseData, string contentType)
        {
            if (responseData == null)
                return null;

            // Only a content type starting with application/json uses JSON. A null or any other
            // type, text/plain included, goes to the error serializer.
            if (contentType != null && contentType.StartsWith("application/json"))
                return jsonSerializer.DeserializeSafely<HttpServiceError>(responseData);
            return httpServiceErrorSerializer.DeSerializeSafely(responseData);
        }
    }
}
