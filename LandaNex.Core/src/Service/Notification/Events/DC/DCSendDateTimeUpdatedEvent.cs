/*
 * Event that packs a DC id and an optional send time into one tuple, which the two properties read
 * back. A null SendDateTime is allowed and passed through unchanged.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
    [Immutable]
    public class DCSendDateTimeUpdatedEvent : Event<LandaNexTuple<string, DateTime?>>
    {
        public DCSendDateTimeUpdatedEvent([NotNull] string dcId, DateTime? sendDateTime) : base(new LandaNexTuple<string, DateTime?>(dcId, sendDateTime))
        {
        }

        [NotNull]
        public string DCId { get { return State.Item1; }}
        public DateTime? SendDateTime { get { return State.Item2; } }
    }
}
