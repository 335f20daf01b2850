/*
 * Three presence levels: Imperative, Possible and Redundant.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public enum PresenceState
	{
		Imperative,
		Possible,
		Redundant,
	}
}
