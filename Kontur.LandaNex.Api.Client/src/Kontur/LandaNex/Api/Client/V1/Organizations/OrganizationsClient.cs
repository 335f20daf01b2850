/*
 * Reads and changes the organizations of one account: a GET by id, a GET filtered by inn and kpp
 * in the query string, and a PATCH with a partial OrganizationDto. All three routes start from the
 * same accounts, key and organizations segments. Each method checks its reference arguments for
 * null before building the route.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Organizations
{
    /// <summary>
    /// The organizations of an account.
    /// </summary>
    public class OrganizationsClient : ApiClientBase, IOrganizationsClient
    {
        public OrganizationsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public OrganizationDto GetOrganization([NotNull] IAccountKey accountKey, Guid organizationId)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // organizationId is a Guid and is not checked. It becomes the last route segment.
            return ClientProxy.Get<OrganizationDto>(Route("accounts", accountKey, "organizations", organizationId));
        }

        [NotNull]
        public OrganizationDto[] GetOrganizations([NotNull] IAccountKey accountKey, [NotNull] string inn, [CanBeNull] string kpp)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // inn is required and checked. kpp is not checked, and it is passed to WithQuery even
            // when it is null.
            if(inn == null)
                throw new ArgumentNullException(nameof(inn));
            return ClientProxy.Get<OrganizationDto[]>(WithQuery(Route("accounts", accountKey, "organizations"), ("inn", inn), ("kpp", kpp)));
        }

        public void ChangeOrganization([NotNull] IAccountKey accountKey, Guid organizationId, [NotNull] OrganizationDto organization)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(organization == null)
                throw new ArgumentNullException(nameof(organization));
            // The PATCH sends the OrganizationDto as given, and no answer is read back.
            ClientProxy.Patch(Route("accounts", accountKey, "organizations", organizationId), organization);
        }
    }
}
