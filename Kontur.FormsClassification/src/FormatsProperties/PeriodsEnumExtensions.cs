/*
 * Flag tests on PeriodsEnum. Is is true only when every bit of isPeriod is set in period, and the
 * named helpers apply it to one bit each. A combined value with both Year and Quarter bits
 * therefore passes both IsYearly and IsQuarterly.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    public static class PeriodsEnumExtensions
    {
        public static bool Is(this PeriodsEnum period, PeriodsEnum isPeriod)
        {
            return (period & isPeriod) == isPeriod;
        }

        public static bool IsYearly(this PeriodsEnum period)
        {
            return period.Is(PeriodsEnum.Year);
        }

        public static bool IsHalfyear(this PeriodsEnum period)
        {
            return period.Is(PeriodsEnum.Halfyear);
        }

        public static bool IsQuarterly(this PeriodsEnum period)
        {
            return period.Is(PeriodsEnum.Quarter);
        }

        public static bool IsMonthly(this PeriodsEnum period)
        {
            return period.Is(PeriodsEnum.Month);
        }
    }
}
