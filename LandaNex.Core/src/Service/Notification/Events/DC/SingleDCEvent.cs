/*
 * Abstract base for events whose state is one IDC, exposing that IDC as the DC property.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
    [Immutable]
    public abstract class SingleDCEvent : Event<IDC>
    {
        protected SingleDCEvent([NotNull] IDC dc) : base(dc)
        {
        }

        [NotNull]
        public IDC DC { get { return State; } }
    }
}
