/*
 * Builds HTTP connectors that authenticate with an authenticator made for a given server account.
 * Construction rejects any null dependency with ArgumentNullException. Create rejects a null
 * account, then asks the certificate retriever to check that the account's certificate exists
 * before building anything. The connector carries the certificate's serial number and thumbprint,
 * and it gets the optional exception handler only when one is supplied. Each call returns a new
 * connector.
 */
using KE.API.Auth.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class SidAuthenticationHttpConnectorFactory : ISidAuthenticationHttpConnectorFactory
    {
        private readonly ISidAuthenticatorFactory sidAuthenticatorFactory;
        private readonly IAuthenticationExceptionDetector authenticationExceptionDetector;
        private readonly IX509CertificateRetriever x509CertificateRetriever;

        public SidAuthenticationHttpConnectorFactory([NotNull] ISidAuthenticatorFactory sidAuthenticatorFactory,
                                                     [NotNull] IAuthenticationExceptionDetector authenticationExceptionDetector,
                                                     [NotNull] IX509CertificateRetriever x509CertificateRetriever)
        {
            this.sidAuthenticatorFactory = sidAuthenticatorFactory ?? throw new System.ArgumentNullException(nameof(sidAuthenticatorFactory));
            this.authenticationExceptionDetector = authenticationExceptionDetector ?? throw new System.ArgumentNullException(nameof(authenticationExceptionDetector));
            this.x509CertificateRetriever = x509CertificateRetriever ?? throw new System.ArgumentNullException(nameof(x509CertificateRetriever));
        }

        public IHttpConnector Create([NotNull] IServerAccount account, [CanBeNull] IHttpExceptionHandler httpExceptionHandler)
        {
            if(account == null)
                throw new System.ArgumentNullException(nameof(account));
            // This check runs before the authenticator is created, so whatever it does about a
            // missing certificate happens before any connector exists.
            x509CertificateRetriever.CheckCertificateExistence(account.Certificate);
            var certificate = account.Certificate;
            var result = new HttpConnector(authenticationExceptionDetector, sidAuthenticatorFactory.CreateFor(account))
                {
                    CertSerialNumber = certificate.SerialNumber,
                    CertThumbprint = certificate.GetThumbprint()
                };
            // A null handler is simply skipped, leaving the connector without an extra handler.
            if(httpExceptionHandler != null)
                result.AddExceptionHandler(httpExceptionHandler);
            return result;
        }
    }
}
