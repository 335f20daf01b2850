namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
	/// <summary>
	/// Common base of all IEventSubscriber&lt;TEvent&gt;, so subscribers of different event types can
	/// be kept in one list.
	/// </summary>
	public interface IEventSubscriber
	{
	}
}
