using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Organizations
{
    public interface IOrganizationsClient
    {
        /// <summary>
        /// GET {v1}/accounts/{accountKey}/organizations/{organizationId}
        /// </summary>
        [NotNull]
        OrganizationDto GetOrganization([NotNull] IAccountKey accountKey, Guid organizationId);

        /// <summary>
        /// GET {v1}/accounts/{accountKey}/organizations?inn=..&amp;kpp=.. (kpp left out when null): the organizations with these requisites.
        /// </summary>
        [NotNull]
        OrganizationDto[] GetOrganizations([NotNull] IAccountKey accountKey, [NotNull] string inn, [CanBeNull] string kpp);

        /// <summary>
        /// PATCH {v1}/accounts/{accountKey}/organizations/{organizationId} with the fields to change (null fields are not sent).
        /// </summary>
        void ChangeOrganization([NotNull] IAccountKey accountKey, Guid organizationId, [NotNull] OrganizationDto organization);
    }
}
