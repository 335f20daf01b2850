/*
 * Assembles a token provider for a server account from injected parts: the token-obtaining URI for
 * that account, an HTTP connector built for the account with the shared web exception handler, a
 * crypt of the CryptoApi type and the shared token parser. Only the URI and the connector depend
 * on the account. The parser and exception handler are the same instances for every provider this
 * factory creates, and the crypt factory is called again on each Create.
 */
using System;
using KE.API.Auth.Token;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Token
{
    public class TokenProviderFactory : ITokenProviderFactory
    {
        public TokenProviderFactory(
            [NotNull] ISidAuthenticationHttpConnectorFactory httpConnectorFactory,
            [NotNull] IWebExceptionHandler webExceptionHandler,
            [NotNull] ICryptFactory cryptFactory,
            [NotNull] ITokenParser tokenParser,
            [NotNull] ITokenObtainingUriProvider tokenObtainingUriProvider)
        {
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.webExceptionHandler = webExceptionHandler ?? throw new ArgumentNullException(nameof(webExceptionHandler));
            this.cryptFactory = cryptFactory ?? throw new ArgumentNullException(nameof(cryptFactory));
            this.tokenParser = tokenParser ?? throw new ArgumentNullException(nameof(tokenParser));
            this.tokenObtainingUriProvider = tokenObtainingUriProvider ?? throw new ArgumentNullException(nameof(tokenObtainingUriProvider));
        }

        public ITokenProvider Create(IServerAccount account)
        {
            // A null account is rejected before any provider or factory is called.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            var uri = tokenObtainingUriProvider.GetUri(account);
            var httpConnector = httpConnectorFactory.Create(account, webExceptionHandler);
            // The cryptography type is fixed, so every provider from this factory gets the
            // CryptoApi kind whatever the account.
            var crypt = cryptFactory.Create(LandaNexCryptographyType.CryptoApi);
            return new TokenProvider(uri, httpConnector, crypt, tokenParser);
        }

        private readonly ISidAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IWebExceptionHandler webExceptionHandler;
        private readonly ICryptFactory cryptFactory;
        private readonly ITokenParser tokenParser;
        private readonly ITokenObtainingUriProvider tokenObtainingUriProvider;
    }
}
