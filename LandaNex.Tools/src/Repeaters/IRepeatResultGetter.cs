/*
 * Final fluent repeat step exposing the result; covariant in TResult.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Repeaters
{
	public interface IRepeatResultGetter<out TResult>
	{
		TResult Result { get; }
	}
}
