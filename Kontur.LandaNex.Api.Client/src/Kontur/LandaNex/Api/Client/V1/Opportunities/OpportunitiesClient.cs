/*
 * Reads an account's switches with one GET on the account's opportunities route and returns the
 * OpportunitiesDTO that the proxy decodes. Its values stay strings, and the caller parses them.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Opportunities
{
    /// <summary>
    /// The switches of the account's features.
    /// </summary>
    public class OpportunitiesClient : ApiClientBase, IOpportunitiesClient
    {
        public OpportunitiesClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public OpportunitiesDTO GetOpportunities([NotNull] IAccountKey accountKey)
        {
            // A null key throws ArgumentNullException before any route is built, so no request is
            // sent.
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            return ClientProxy.Get<OpportunitiesDTO>(Route("accounts", accountKey, "opportunities"));
        }
    }
}
