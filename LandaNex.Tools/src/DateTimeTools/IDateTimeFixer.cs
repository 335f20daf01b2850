/*
 * Contract that returns a DateTime adjusted for storage in the database.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools
{
	public interface IDateTimeFixer
	{
		DateTime GetCorrectForDB(DateTime dateTime);
	}
}
