/*
 * Creates a client for the PFR checking service for a given account. Each client gets a fresh HTTP
 * connector with empty authentication and is aimed at the PfrChecker address of the URI provider
 * that the holder returns for the account's server.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckPfrServiceFactory : ICheckPfrServiceFactory
    {
        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;

        public CheckPfrServiceFactory([NotNull]IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory, [NotNull]IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            // Both dependencies are required; a null for either throws ArgumentNullException at
            // construction rather than later inside Create.
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder ?? throw new ArgumentNullException(nameof(externalServiceUriProviderHolder));
        }

        public ICheckPfrDCService Create(IAccount account)
        {
            // Each call builds a new connector, and the target address comes from the provider
            // returned for account.ServerName.
            IHttpConnector httpConnector = httpConnectorFactory.Create();
            IExternalServiceUriProvider externalServiceUriProvider = externalServiceUriProviderHolder.GetOrCreate(account.ServerName);
            return new CheckPfrDCService(httpConnector, externalServiceUriProvider.PfrChecker);
        }
   }
}
