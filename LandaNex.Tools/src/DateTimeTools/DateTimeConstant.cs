/*
 * Minimum date-time values used by DateTimeComparer and DateTimeFixer; they are identical in ticks
 * and differ only in Kind.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools
{
    public static class DateTimeConstant
    {
        public static DateTime MinimalDBDateTime = new DateTime(1753, 1, 1, 12, 0, 0, 0, DateTimeKind.Unspecified);
        public static DateTime MinimalDBDateTimeLOCAL = new DateTime(1753, 1, 1, 12, 0, 0, 0, DateTimeKind.Local);
        public static DateTime MinimalDBDateTimeUTC = new DateTime(1753, 1, 1, 12, 0, 0, 0, DateTimeKind.Utc);
    }
}
