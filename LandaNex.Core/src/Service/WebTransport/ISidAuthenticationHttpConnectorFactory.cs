/*
 * Creates a non-null HTTP connector for a server account; the exception handler may be null, but
 * the account may not.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface ISidAuthenticationHttpConnectorFactory
    {
        [NotNull]
        IHttpConnector Create([NotNull] IServerAccount account, [CanBeNull] IHttpExceptionHandler httpExceptionHandler);
    }
}
