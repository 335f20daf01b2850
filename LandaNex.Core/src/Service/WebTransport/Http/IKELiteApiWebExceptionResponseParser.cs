/*
 * Reads an API Error from raw response bytes. Both the input and the result may be null.
 */
using JetBrains.Annotations;

using Kontur.Api.Errors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IKELiteApiWebExceptionResponseParser
    {
        [CanBeNull]
        Error TryParse([CanBeNull] byte[] responseData);
    }
}
