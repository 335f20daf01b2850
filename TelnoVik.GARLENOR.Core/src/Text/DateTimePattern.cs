/*
 * Checks that a string parses, in an exact format, to a date/time within a tolerance of an
 * expected moment, and throws SatisfyException otherwise. Constructors supply defaults: the
 * dd.MM.yyyy HH:mm:ss format, a zero tolerance, or the current time as the expected moment.
 * ToString describes the accepted range in the same format.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.Core.Text
{
    public class DateTimePattern : StringPattern
    {
        public const string defaultFormat = "dd.MM.yyyy HH:mm:ss";

        public DateTimePattern(DateTime expectedDateTime, TimeSpan validInterval, string dateTimeFormat)
        {
            this.expectedDateTime = expectedDateTime;
            this.validInterval = validInterval;
            this.dateTimeFormat = dateTimeFormat;
        }

        public DateTimePattern(DateTime expectedDateTime, TimeSpan validInterval)
            : this(expectedDateTime, validInterval, defaultFormat)
        {
        }

        public DateTimePattern(DateTime expectedDateTime, string dateTimeFormat)
            : this(expectedDateTime, new TimeSpan(0, 0, 0), dateTimeFormat)
        {
        }

        /// <summary>
        /// With a zero interval, Check passes only when the parsed value equals expectedDateTime
        /// exactly.
        /// </summary>
        public DateTimePattern(DateTime expectedDateTime)
            : this(expectedDateTime, new TimeSpan(0, 0, 0), defaultFormat)
        {
        }

        /// <summary>
        /// DateTime.Now is read once, when the pattern is built, not each time Check runs.
        /// </summary>
        public DateTimePattern(TimeSpan validInterval, string dateTimeFormat)
            : this(DateTime.Now, validInterval, dateTimeFormat)
        {
        }

        public DateTimePattern(TimeSpan validInterval)
            : this(DateTime.Now, validInterval, defaultFormat)
        {
        }

        public override void Check(string testedString)
        {
            DateTime dateTime;
            try
            {
                // The invariant culture keeps parsing independent of the machine's regional
                // settings.
                dateTime = DateTime.ParseExact(testedString, dateTimeFormat, CultureInfo.InvariantCulture);
            }
            catch(FormatException e)
            {
                // A parse failure is rethrown as SatisfyException, with the original as the inner
                // exception.
                throw new SatisfyException(e.Message, e);
            }
            // Duration makes the gap absolute, so early and late values are judged alike. Example:
            // expected 10:00:00 with a 5 s interval; 09:59:57 gives 3 s and passes, 10:00:06 gives
            // 6 s and fails.
            TimeSpan actualInterval = (dateTime - expectedDateTime).Duration();
            // CompareTo returns 1 only when the gap exceeds the interval, so a gap exactly equal
            // to it still passes.
            if(actualInterval.CompareTo(validInterval) == 1)
                throw new SatisfyException(string.Format("Значение не попадает в заданный интервал.\n" +
                                                         "Текущее значение: {0}\n" +
                                                         "Интервал: [{1}; {2}]",
                                                         dateTime,
                                                         (expectedDateTime - validInterval).ToString(dateTimeFormat),
                                                         (expectedDateTime + validInterval).ToString(dateTimeFormat)));
        }

        public override string ToString()
        {
            return string.Format("дата/время в формате {0}, интервал [{1}; {2}]", dateTimeFormat,
                                 (expectedDateTime - validInterval).ToString(dateTimeFormat),
                                 (expectedDateTime + validInterval).ToString(dateTimeFormat));
        }

        private readonly string dateTimeFormat;
        private readonly DateTime expectedDateTime;
        private readonly TimeSpan validInterval;
    }
}
