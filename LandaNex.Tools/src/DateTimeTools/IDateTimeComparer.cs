/*
 * Contract that tests whether a DateTime is at or below a database minimum.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools
{
	public interface IDateTimeComparer
	{
		bool IsLessThanOrEqualsToMinimumDB(DateTime dateTime);
	}
}
