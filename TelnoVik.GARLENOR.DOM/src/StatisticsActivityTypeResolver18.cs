/*
 * Resolves every value with an empty quote, ignoring the row-continuation flag.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public class StatisticsActivityTypeResolver18 : StatisticsActivityTypeResolver
	{
		public string GetTypedValue(ActivityStatistics activityStatistics, bool isSameRow)
		{
			return activityStatistics.GetValue("");
		}
	}
}
