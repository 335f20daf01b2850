/*
 * Event pairing a DC type with an unread count, stored as a tuple and read back through DCType and
 * UnReadCount. It overrides QueueType so the event is routed to the NotImpotantUINotification
 * queue instead of the base queue.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.UiCommands
{
    [Immutable]
    public class UnReadCountProbablyUpdatedEvent : Event<LandaNexTuple<DCType, uint>>
    {
        public UnReadCountProbablyUpdatedEvent(DCType dcType, uint unReadCount) : base(new LandaNexTuple<DCType, uint>(dcType, unReadCount))
        {
        }

        public override QueueType QueueType { get { return QueueType.NotImpotantUINotification; } }

        public DCType DCType { get { return State.Item1; } }
        public uint UnReadCount { get { return State.Item2; } }
    }
}
