/*
 * Two plain event argument types: completion tells whether the user cancelled and whether the work
 * was automatic, while starting carries only the automatic flag. Both are immutable, and neither
 * derives from EventArgs.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public class WorkCompletionEventArgs
    {
        public WorkCompletionEventArgs(bool userCancelled, bool isAutomaticWork)
        {
            UserCancelled = userCancelled;
            IsAutomaticWork = isAutomaticWork;
        }

        public bool UserCancelled { get; }
        public bool IsAutomaticWork { get; }
    }

    public class WorkStartingEventArgs
    {
        public WorkStartingEventArgs(bool isAutomaticWork)
        {
            IsAutomaticWork = isAutomaticWork;
        }

        public bool IsAutomaticWork { get; }
    }
}
