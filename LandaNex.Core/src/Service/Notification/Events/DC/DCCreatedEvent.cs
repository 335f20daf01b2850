/*
 * Event whose state is a single IDC, read through the DC property inherited from SingleDCEvent.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
    [Immutable]
    public class DCCreatedEvent : SingleDCEvent
    {
        public DCCreatedEvent([NotNull] IDC dc) : base(dc)
        {
        }
    }
}
