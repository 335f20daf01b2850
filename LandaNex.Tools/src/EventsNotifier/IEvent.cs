/*
 * Base event contract marked Immutable; every event names a non-null QueueType.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
	[Immutable]
	public interface IEvent
	{
		[NotNull]
		QueueType QueueType { get; }
	}
}
