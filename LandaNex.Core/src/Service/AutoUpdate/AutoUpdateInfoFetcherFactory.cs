/*
 * Builds a fetcher of update information that talks over an HTTP connector sending no credentials,
 * with the caller deciding whether the connector may show UI.
 */
using KE.API.Auth.Authenticators;
using KE.API.Auth.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using LandaNex.Common.Tools.Attributes;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
#pragma warning restore RECS0130
{
    [InstanceIsThreadSafe]
    public class AutoUpdateInfoFetcherFactory : IAutoUpdateInfoFetcherFactory
    {
        [NotNull]
        public IAutoUpdateInfoFetcher CreateAutoUpdateInfoFetcher(bool suppressUI)
        {
            // Each call makes its own connector, and SuppressUI is set through the IHttpConnector
            // interface before the fetcher receives the connector.
            var connector = new HttpConnector(new AuthenticationExceptionDetector(), new EmptyAuthenticator());
            ((IHttpConnector)connector).SuppressUI = suppressUI;
            return new AutoUpdateInfoFetcher(connector);
        }
    }
}
