/*
 * Event carrying a set of DC ids to select. The constructor copies the ids into an array, so later
 * changes to the source sequence do not reach the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.UiCommands
{
    [Immutable]
    public class SelectDCsCommandEvent : Event<IEnumerable<Guid>>
    {
        public SelectDCsCommandEvent([NotNull] IEnumerable<Guid> dcIds) : base(dcIds.ToArray())
        {
        }

        [NotNull]
        public IEnumerable<Guid> DCIds { get { return State; } }
    }
}
