/*
 * Handles one BackgroundTask with a caller-supplied log4net ILog; it has the same shape as
 * IBackgroundTaskExecutor.Execute.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public interface IBackgroundTaskHandler
    {
        void Handle([NotNull] BackgroundTask task, [NotNull] ILog log);
    }
}
