/*
 * Converts counts of kilobytes, megabytes or gigabytes into bytes using binary multiples of 1024,
 * for int, long and ulong inputs.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class NumberExtensions
    {
        public static long Kilobyte(this int value)
        {
            // The 1024L literal makes the multiplication long, so a scaled int result can exceed
            // int range: int.MaxValue.Kilobyte() is 2199023254528.
            return value * 1024L;
        }

        public static long Megabyte(this int value)
        {
            // Example: 3.Megabyte() is 3 * 1024 * 1024 = 3145728.
            return value * 1024L * 1024;
        }

        public static long Gigabyte(this int value)
        {
            return value * 1024L * 1024 * 1024;
        }

        public static long Kilobyte(this long value)
        {
            return value * 1024;
        }

        public static long Megabyte(this long value)
        {
            return value * 1024 * 1024;
        }

        public static long Gigabyte(this long value)
        {
            return value * 1024 * 1024 * 1024;
        }

        public static ulong Kilobyte(this ulong value)
        {
            return value * 1024;
        }

        public static ulong Megabyte(this ulong value)
        {
            return value * 1024 * 1024;
        }

        public static ulong Gigabyte(this ulong value)
        {
            return value * 1024 * 1024 * 1024;
        }
    }
}
