/*
 * Clamps a DateTime to the minimum before storage: values that the injected comparer reports as at
 * or below the minimum are replaced by the constant of the same Kind, and all others pass through
 * unchanged.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools
{
    public class DateTimeFixer : IDateTimeFixer
    {
        public DateTimeFixer([NotNull] IDateTimeComparer comparer)
        {
            if(comparer == null)
                throw new ArgumentNullException("comparer");
            this.comparer = comparer;
        }

        public DateTime GetCorrectForDB(DateTime dateTime)
        {
            switch (dateTime.Kind)
            {
            case DateTimeKind.Unspecified:
                // Example with DateTimeComparer: an Unspecified value in year 1600 comes back as
                // MinimalDBDateTime; the returned constant keeps the input's Kind, so callers
                // never see a Kind change.
                return comparer.IsLessThanOrEqualsToMinimumDB(dateTime) ? DateTimeConstant.MinimalDBDateTime : dateTime;
            case DateTimeKind.Local:
                return comparer.IsLessThanOrEqualsToMinimumDB(dateTime) ? DateTimeConstant.MinimalDBDateTimeLOCAL : dateTime;
            case DateTimeKind.Utc:
                return comparer.IsLessThanOrEqualsToMinimumDB(dateTime) ? DateTimeConstant.MinimalDBDateTimeUTC : dateTime;
            default:
                throw new ArgumentException(string.Format("Неподдерживаемый тип даты-времени: '{0}'", dateTime.Kind), "dateTime");
            }
        }

        private readonly IDateTimeComparer comparer;
    }
}
