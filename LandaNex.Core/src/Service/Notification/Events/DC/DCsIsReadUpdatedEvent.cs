/*
 * Event carrying a sequence of DC descriptors. Unlike SelectDCsCommandEvent, it hands the sequence
 * to the base as given, without calling ToArray on it first.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
    [Immutable]
    public class DCsIsReadUpdatedEvent : Event<IEnumerable<EventDCDescriptor>>
    {
        public DCsIsReadUpdatedEvent([NotNull] IEnumerable<EventDCDescriptor> eventDCDescriptors) : base(eventDCDescriptors)
        {
        }

        [NotNull]
        public IEnumerable<EventDCDescriptor> EventDCDescriptors { get { return State; } }
    }
}
