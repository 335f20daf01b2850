/*
 * Event whose state is a single IJob, exposed as the Job property.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Job
{
    [Immutable]
    public class JobChangedEvent : Event<IJob>
    {
        public JobChangedEvent([NotNull] IJob job) : base(job)
        {
        }

        [NotNull]
        public IJob Job { get { return State; } }
    }
}
