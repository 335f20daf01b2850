/*
 * Contract that turns ActivityStatistics into a typed string value, given a same-row flag.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public interface StatisticsActivityTypeResolver
	{
		string GetTypedValue(ActivityStatistics activityStatistics, bool isSameRow);
	}
}
