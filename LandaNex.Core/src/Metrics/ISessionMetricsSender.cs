/*
 * Submits session metrics: application launch, client id and version (both nullable), and
 * application shutdown.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics
{
    public interface ISessionMetricsSender
    {
        void SubmitApplicationLaunch();
        void SubmitClientInformation([CanBeNull] string clientId, [CanBeNull] string clientVersion);
        void SubmitApplicationShutdown();
    }
}
