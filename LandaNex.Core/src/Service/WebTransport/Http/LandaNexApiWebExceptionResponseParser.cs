/*
 * Turns the body of a failed API response into an Error object through the injected JSON
 * serializer.
 */
using System;
using JetBrains.Annotations;
using Kontur.Api.Errors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class LandaNexApiWebExceptionResponseParser : IKELiteApiWebExceptionResponseParser
    {
        public LandaNexApiWebExceptionResponseParser([NotNull] IJsonSerializerWrapper jsonSerializer)
        {
            // The serializer is required; null throws at construction.
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException("jsonSerializer");
        }

        public Error TryParse(byte[] responseData)
        {
            // A null body returns null without calling the serializer.
            if(responseData == null)
                return null;
            return jsonSerializer.DeserializeSafely<Error>(responseData);
        }

        private readonly IJsonSerializerWrapper jsonSerializer;
    }
}
