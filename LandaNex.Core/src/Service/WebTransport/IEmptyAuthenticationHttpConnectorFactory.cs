/*
 * Creates a non-null HTTP connector that needs no account or other input.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface IEmptyAuthenticationHttpConnectorFactory
    {
        [NotNull]
        IHttpConnector Create();
    }
}
