/*
 * Event carrying a typed State; covariance in T lets IEvent of a derived type be used as IEvent of
 * its base.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
	[Immutable]
	public interface IEvent<out T> : IEvent
	{
		T State { get; }
	}
}
