/*
 * Builds LandaNexDatePeriod values in one of two ways: it copies Begin and End from a library
 * DatePeriod, or it parses two date strings with DateParser.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Kontur.Forms.Interoperability;
using TelnoVik.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    [UsedImplicitly]
    [DebuggerDisplay("Type: DatePeriodConverter")]
    public class DatePeriodConverter : IDatePeriodConverter
    {
        [CanBeNull]
        public LandaNexDatePeriod ToLandaNexDatePeriod([NotNull] DatePeriod datePeriod)
        {
            // A null DatePeriod throws, so callers test for null before calling, as the document
            // converters do.
            if (datePeriod == null)
                throw new ArgumentNullException("datePeriod");
            return new LandaNexDatePeriod{Begin = datePeriod.Begin, End = datePeriod.End};
        }

        [CanBeNull]
        public LandaNexDatePeriod ToLandaNexDatePeriod([CanBeNull]string periodBeginString, [CanBeNull]string periodEndString)
        {
            // No period results only when both strings are null; if just one is null it still goes
            // to DateParser, and a failed parse throws.
            if (periodBeginString == null && periodEndString == null)
            {
                return null;
            }
            DateTime periodBegin;
            // No ordering check follows the parses, so a begin date after the end date is returned
            // as is.
            if (!DateParser.TryParse(periodBeginString, out periodBegin))
            {
                throw new ArgumentException($"Неправильный формат даты начала периода: '{periodBeginString }'");
            }

            DateTime periodEnd;
            if (!DateParser.TryParse(periodEndString, out periodEnd))
            {
                throw new ArgumentException($"Неправильный формат даты конца периода: '{periodEndString }'");
            }
            return new LandaNexDatePeriod(periodBegin, periodEnd);
        }
    }
}
