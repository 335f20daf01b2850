/*
 * Builds the access-rights address under the account and organization, then reads the rights with
 * one GET through the proxy. The version relation and address getter go to the base class, which
 * Route and WithQuery use.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.AccessRights
{
    /// <summary>
    /// The user's rights on an organization's reports.
    /// </summary>
    public class AccessRightsClient : ApiClientBase, IAccessRightsClient
    {
        public AccessRightsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public AccessRightsDTO GetAccessRights([NotNull] IAccountKey accountKey, Guid organizationId, [NotNull] string gfv)
        {
            // A null fails fast with ArgumentNullException before any route is built.
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(gfv == null)
                throw new ArgumentNullException(nameof(gfv));
            // gfv goes into the query string, not the path. It is checked for null above because a
            // null query value would be left out and no gfv would be sent.
            return ClientProxy.Get<AccessRightsDTO>(WithQuery(Route("accounts", accountKey, "organizations", organizationId, "access-rights"), ("gfv", gfv)));
        }
    }
}
