/*
 * Holds fixed date-time patterns and formats or parses values against them with the invariant
 * culture, so the text produced and the text accepted do not depend on the machine's regional
 * settings.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public static class DateTimeFormats
    {
        public const string PFRFormat = "yyyy-MM-ddTHH:mm:ss";
        public const string Fns534Format = "dd.MM.yyyy HH.mm.ss";
        public const string TransactionInfoFormat = "yyyy.MM.dd HH:mm:ss";
        public const string ShortUserFormat = "HH:mm dd.MM.yy";
        public const string UserFormat = "dd.MM.yyyy HH:mm:ss";
        public const string UserShortDateFormat = "dd.MM.yyyy";
        /// <summary>
        /// The quoted part is copied as literal text, and MMMM gives the full month name, which
        /// under InvariantInfo is the English name.
        /// </summary>
        public const string UserLongDateFormat = "d MMMM yyyy 'г.'";
        public const string BackupDirectoryDateFormat = "yyyy-MM-dd HH-mm-ss";

        public static string ToString(DateTime dateTime, string format)
        {
            return dateTime.ToString(format, DateTimeFormatInfo.InvariantInfo);
        }

        public static DateTime FromString(string dateTimeString, string format)
        {
            // ParseExact needs the whole string to match the pattern and throws FormatException
            // otherwise.
            return DateTime.ParseExact(dateTimeString, format, DateTimeFormatInfo.InvariantInfo);
        }

        public static DateTime Build(string date, string time, string format)
        {
            // Date and time are joined with one space, so format must have a space between its
            // date and time parts; e.g. "01.02.2020" and "10:15:00" with UserFormat give 1
            // February 2020 10:15:00.
            return DateTime.ParseExact(date + " " + time, format, DateTimeFormatInfo.InvariantInfo);
        }
    }
}
