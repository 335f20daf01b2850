using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.PortalUser.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.PortalUser
{
    public interface IPortalUserClient
    {
        /// <summary>
        /// GET {v1}/portal-user: the portal user the connector signs in as.
        /// </summary>
        [NotNull]
        PortalUserDTO Get();
    }
}
