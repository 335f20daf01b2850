/*
 * Builds HTTP connectors that use EmptyAuthenticator together with the shared authentication
 * exception detector. Each Create call returns a new connector.
 */
using KE.API.Auth.Authenticators;
using KE.API.Auth.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class EmptyAuthenticationHttpConnectorFactory : IEmptyAuthenticationHttpConnectorFactory
    {
        private readonly IAuthenticationExceptionDetector authenticationExceptionDetector;

        public EmptyAuthenticationHttpConnectorFactory([NotNull] IAuthenticationExceptionDetector authenticationExceptionDetector)
        {
            this.authenticationExceptionDetector = authenticationExceptionDetector ?? throw new System.ArgumentNullException(nameof(authenticationExceptionDetector));
        }

        public IHttpConnector Create()
        {
            return new HttpConnector(authenticationExceptionDetector, new EmptyAuthenticator());
        }
    }
}
