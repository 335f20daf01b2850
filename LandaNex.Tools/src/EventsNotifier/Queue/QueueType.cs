/*
 * Fixed set of queue categories compared by reference: the private constructor means only these
 * three static instances exist, and each is a distinct dictionary key.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue
{
    [Immutable]
    public class QueueType
    {
        private QueueType()
        {
        }

        [NotNull]
        public static readonly QueueType NotImpotantUINotification = new QueueType();

        [NotNull]
        public static readonly QueueType System = new QueueType();

        [NotNull]
        public static readonly QueueType Model = new QueueType();
    }
}
