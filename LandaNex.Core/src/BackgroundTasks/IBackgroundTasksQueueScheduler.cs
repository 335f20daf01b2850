/*
 * Controls the background task queue's lifetime through Start and Stop, neither of which takes
 * arguments.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public interface IBackgroundTasksQueueScheduler
    {
        void Start();
        void Stop();
    }
}
