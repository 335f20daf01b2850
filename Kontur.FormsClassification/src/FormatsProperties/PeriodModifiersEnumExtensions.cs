/*
 * Bitwise helpers for PeriodModifiersEnum. Is returns true when the two values share any bit,
 * unlike PeriodsEnumExtensions.Is, which needs all bits. Exclude clears target's bits from source,
 * and Intersect keeps only the common bits.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    internal static class PeriodModifiersEnumExtensions
    {
        public static bool Is(this PeriodModifiersEnum periodModifiersEnum, PeriodModifiersEnum sourcePeriodModifiersEnum)
        {
            return (sourcePeriodModifiersEnum & periodModifiersEnum) != 0;
        }

        public static PeriodModifiersEnum Exclude(this PeriodModifiersEnum source, PeriodModifiersEnum target)
        {
            return source & ~target;
        }

        public static PeriodModifiersEnum Intersect(this PeriodModifiersEnum first, PeriodModifiersEnum second)
        {
            return first & second;
        }
    }
}
