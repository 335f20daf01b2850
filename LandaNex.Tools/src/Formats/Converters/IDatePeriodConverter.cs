/*
 * Builds a LandaNexDatePeriod either from a DatePeriod, never null, or from begin and end strings,
 * where the result may be null.
 */
using JetBrains.Annotations;

using TelnoVik.Formats;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IDatePeriodConverter
	{
		[NotNull]
		LandaNexDatePeriod ToLandaNexDatePeriod([NotNull] DatePeriod datePeriod);

		[CanBeNull]
		LandaNexDatePeriod ToLandaNexDatePeriod(string periodBeginString, string periodEndString);
	}
}
