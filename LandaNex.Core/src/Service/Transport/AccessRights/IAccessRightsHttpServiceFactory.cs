/*
 * Contract for getting a non-null access rights HTTP service for a non-null server account.
 */
using JetBrains.Annotations;
using KE.API.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public interface IAccessRightsHttpServiceFactory
    {
        [NotNull]
        IAccessRightsHttpService CreateService([NotNull] IServerAccount account);
    }
}
