using System;

namespace TelnoVik.Formats.Helpers
{
    public static class DatePeriodExtensions
    {
        /// <summary>
        /// A period built from missing bounds (tick 0, the year 1) is no period: it gives null.
        /// </summary>
        public static DatePeriod GetValidOrNull(this DatePeriod period)
        {
            if (period == null || period.Begin == DateTime.MinValue.Date || period.End == DateTime.MinValue.Date)
                return null;
            return period;
        }
    }
}
