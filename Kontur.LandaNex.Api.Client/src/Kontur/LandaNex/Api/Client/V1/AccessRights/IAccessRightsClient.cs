using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.AccessRights
{
    public interface IAccessRightsClient
    {
        /// <summary>
        /// GET {v1}/accounts/{accountKey}/organizations/{organizationId}/access-rights?gfv=..: what the user may do with reports of the form version.
        /// </summary>
        [NotNull]
        AccessRightsDTO GetAccessRights([NotNull] IAccountKey accountKey, Guid organizationId, [NotNull] string gfv);
    }
}
