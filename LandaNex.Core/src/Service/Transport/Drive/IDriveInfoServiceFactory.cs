/*
 * Contract for getting a non-null drive info service for a non-null server account.
 */
using JetBrains.Annotations;
using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDriveInfoServiceFactory
    {
        [NotNull]
        IDriveInfoService CreateFor([NotNull] IServerAccount account);
    }
}
