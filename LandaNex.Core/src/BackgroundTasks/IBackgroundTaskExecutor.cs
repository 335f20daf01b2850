/*
 * Runs one BackgroundTask with a log4net ILog supplied by the caller; neither argument may be
 * null.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public interface IBackgroundTaskExecutor
    {
        void Execute([NotNull] BackgroundTask task, [NotNull] ILog log);
    }
}
