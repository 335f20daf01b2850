/*
 * Posts an action together with its typed, non-null state argument to a queue.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue
{
	public interface INotificatorQueue
	{
		void Post<T>([NotNull] System.Action<T> action, [NotNull] T state);
	}
}
