/*
 * Formats a byte count as a short size string in gigabytes, megabytes or kilobytes, using powers
 * of 1024, with SmartDivision choosing the precision.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class FileSizeTransformer
    {
        private const string gb = "Гб";
        private const string mb = "Мб";
        private const string kb = "Кб";

        public static string FileSizeToString(long size)
        {
            return FileSizeToString(size, true);
        }

        public static string FileSizeToString(long size, bool showZero)
        {
            // Strictly greater, so exactly 1073741824 bytes falls to the megabyte branch and
            // prints as 1024 Мб.
            if (size > 1024 * 1024 * 1024)
            {
                return string.Format("{0} {1}", SmartDivision(size, 1024 * 1024 * 1024), gb);
            }
            if (size >= 1024 * 1024)
            {
                return string.Format("{0} {1}", SmartDivision(size, 1024 * 1024), mb);
            }
            // Only reached below one megabyte. With showZero false, zero or negative sizes give an
            // empty string; otherwise 0 prints as 0 Кб.
            if (!showZero && size <= 0)
            {
                return "";
            }
            return string.Format("{0} {1}", SmartDivision(size, 1024), kb);
        }

        /// <summary>
        /// Если частное меньше 10, то результат округляется до двух знаков после запятой, иначе до целого
        /// </summary>
        /// <param name="divisor">Делитель</param>
        private static string SmartDivision(long dividend, long divisor)
        {
            double res = dividend / (double)divisor;
            var dig = res < 10 ? 2 : 0;
            // Uses the current culture, so the decimal separator varies: 1536 bytes gives 1.5 or
            // 1,5 Кб.
            return Math.Round(res, dig).ToString();
        }
    }
}
