/*
 * Gives the LandaNex API base address for a server name through UriProviderBase. It looks up the
 * "landanex-api" link and falls back to the fixed default address. The URL is used exactly as
 * found; no account placeholders are filled.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using System;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    /// <summary>
    /// Resolves the base address of the LandaNex API for a server name, using a fixed default when
    /// the service description gives no link.
    /// </summary>
    public class LandaNexApiUriProvider : UriProviderBase, IKELiteApiUriProvider
    {
        public LandaNexApiUriProvider([NotNull] IKEServiceRootDescriptionRetriever keHttpServiceDescriptionRetriever)
            : base(keHttpServiceDescriptionRetriever, "landanex-api", "https://api.provider.example/landanex.api/")
        {
        }

        public Uri GetUri(string serverName)
        {
            // Null, empty or whitespace names throw ArgumentException before any lookup.
            if(string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentException("Value can't be null, empty or whitespaces", nameof(serverName));

            return new Uri(GetUrlTemplate(new ServerAccount(serverName)));
        }

        /// <summary>
        /// Carries only the server name; every other property keeps its default, so no certificate
        /// or ids reach the lookup.
        /// </summary>
        private class ServerAccount : IServerAccount
        {
            public ServerAccount(string serverName)
            {
                ServerName = serverName;
            }

            public string ServerName { get; }
            public Certificate Certificate { get; }
            public Guid PortalUserId { get; }
            public Guid AbonentId { get; }
            public Guid UserId { get; }
        }
    }
}
