/*
 * Tells whether a DateTime is at or below the minimum constant of the same Kind; any Kind outside
 * the three defined values throws ArgumentException.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools
{
    public class DateTimeComparer : IDateTimeComparer
    {
        public bool IsLessThanOrEqualsToMinimumDB(DateTime dateTime)
        {
            switch (dateTime.Kind)
            {
            case DateTimeKind.Unspecified:
                // DateTime comparison looks only at ticks and ignores Kind, so no time-zone
                // conversion happens here.
                return dateTime <= DateTimeConstant.MinimalDBDateTime;
            case DateTimeKind.Local:
                return dateTime <= DateTimeConstant.MinimalDBDateTimeLOCAL;
            case DateTimeKind.Utc:
                return dateTime <= DateTimeConstant.MinimalDBDateTimeUTC;
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип даты-времени: '{0}'", dateTime.Kind), "dateTime");
            }
        }
    }
}
