/*
 * A document proxy that also states the ContentType of its data.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDocumentProxyWithContentType : IDocumentProxy
    {
        ContentType ContentType { get; }
    }
}
