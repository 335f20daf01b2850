/*
 * Serializer for HttpServiceError documents, a distinct type with no added members.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IHttpServiceErrorSerializer : IDocumentSerializer<HttpServiceError>
    {
    }
}
