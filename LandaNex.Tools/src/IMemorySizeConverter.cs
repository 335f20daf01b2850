/*
 * Converts a size string that may be null into a long. MemorySize gives binary units: Kb is 1024,
 * Mb is 1024 times 1024 (1048576), and Gb is 1024 cubed (1073741824).
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IMemorySizeConverter
    {
        long ConvertFrom([CanBeNull] string sizeString);
    }

    public static class MemorySize
    {
        public const long Kb = 1024;
        public const long Mb = 1048576;
        public const long Gb = 1073741824;
    }
}
