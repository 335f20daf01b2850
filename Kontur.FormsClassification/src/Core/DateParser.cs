/*
 * Accepts a date only in the dotted day.month.year form or the ISO year-month-day form, trying
 * them in that order; any other text returns false.
 */
using System;
using System.Globalization;

namespace Kontur.FormsClassification.Core
{
    public static class DateParser
    {
        public static bool TryParse(string str, out DateTime dateTime)
        {
            if(DateTime.TryParseExact(str, "dd.MM.yyyy", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime))
                return true;
            if(DateTime.TryParseExact(str, "yyyy-MM-dd", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dateTime))
                return true;
            return false;
        }
    }
}
