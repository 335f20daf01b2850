/*
 * Assembles an ISessionIdProvider for an account. Each Create call builds a new AuthV5Client over
 * a connector from the empty-authentication connector factory and the JSON serializer. It also
 * requests a crypt of CryptoApi type. Finally it passes in the Auth value that the URI holder
 * returns for the account's server name. This class keeps no state between calls beyond its
 * injected factories and holder.
 */
using System;

using KE.API.Auth.Sid;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public class SessionIdProviderFactory : ISessionIdProviderFactory
    {
        public SessionIdProviderFactory(
            [NotNull] IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory,
            [NotNull] IJsonSerializerWrapper jsonSerializer,
            [NotNull] ICryptFactory cryptFactory,
            [NotNull] IExternalServiceUriProviderHolder externalServiceUriProviderHolder)
        {
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException(nameof(cryptFactory));
            this.externalServiceUriProviderHolder = externalServiceUriProviderHolder ?? throw new ArgumentNullException(nameof(externalServiceUriProviderHolder));
        }

        public ISessionIdProvider Create(IServerAccount account)
        {
            // A null account fails before any connector or crypt is requested.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            var authClientV5 = new AuthV5Client(httpConnectorFactory.Create(), jsonSerializer);
            var crypt = cryptFactory.Create(LandaNexCryptographyType.CryptoApi);
            // The account's ServerName alone selects which Auth value the provider receives, so
            // accounts on different servers get different values.
            return new SessionIdProvider(externalServiceUriProviderHolder.GetOrCreate(account.ServerName).Auth, authClientV5, crypt);
        }

        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IJsonSerializerWrapper jsonSerializer;
        private readonly ICryptFactory cryptFactory;
        private readonly IExternalServiceUriProviderHolder externalServiceUriProviderHolder;
    }
}
