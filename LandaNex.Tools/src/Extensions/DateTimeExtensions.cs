/*
 * Date checks around a database minimum date: comparing with it, raising earlier dates to it, and
 * formatting dates without a time-zone suffix. MinimalDbDateTime is a writable static field that
 * each method reads at call time, so assigning it changes the behaviour of all of them.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    [Obsolete("smirnov. Избавиться от этого в будущем")]
    public static class DateTimeExtensions
    {
        [Obsolete("smirnov. Use DateTimeComparer")]
        public static bool IsMinimunDb(this DateTime dateTime)
        {
            return dateTime == MinimalDbDateTime;
        }

        [Obsolete("smirnov. Там где используется, можно, не теряя поведения, заменить на DateTimeComparer.IsLessThanOrEqualsToMinimumDB")]
        public static bool IsInvalid(this DateTime dateTime)
        {
            // The database minimum and both DateTime extremes all count as invalid.
            return IsMinimunDb(dateTime) || dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue;
        }

        [Obsolete("smirnov. Use DateTimeFixer")]
        public static DateTime GetCorrectForDb(this DateTime dateTime)
        {
            // Earlier dates, DateTime.MinValue included, are raised to the database minimum; later
            // dates pass through unchanged.
            return dateTime < MinimalDbDateTime ? MinimalDbDateTime : dateTime;
        }

        [Obsolete("smirnov. Уйдет, когда сделаем отправку ПФР через landanex.api")]
        public static string ToDcApiPfrFormat(this DateTime dateTime)
        {
            // A Local value would also get a UTC offset appended; AsUnspecified prevents both
            // kinds of suffix.
            return dateTime.AsUnspecified().ToString("O"); // нужно для того, чтобы "О" не добавлял "z"
        }

        [Obsolete("smirnov. Уйдет, когда сделаем отправку ПФР через landanex.api")]
        public static DateTime AsUnspecified(this DateTime dateTime)
        {
            // Only the Kind changes. The ticks, and so the clock time, stay the same, with no UTC
            // or local conversion.
            return dateTime.Kind == DateTimeKind.Unspecified ? dateTime : new DateTime(dateTime.Ticks, DateTimeKind.Unspecified);
        }

        [Obsolete("smirnov. Use DateTimeConstant")]
        public static DateTime MinimalDbDateTime = DateTimeConstant.MinimalDBDateTime;
    }
}
