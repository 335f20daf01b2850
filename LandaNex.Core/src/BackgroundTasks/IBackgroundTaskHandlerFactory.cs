/*
 * Creates the IBackgroundTaskHandler for a given BackgroundTask; the result is annotated never to
 * be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public interface IBackgroundTaskHandlerFactory
    {
        [NotNull]
        IBackgroundTaskHandler CreateFor([NotNull] BackgroundTask task);
    }
}
