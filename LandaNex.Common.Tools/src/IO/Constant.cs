/*
 * Default 16 KiB buffer size for the file reader and writer contracts.
 */
namespace LandaNex.Common.Tools.IO
{
    internal static class Constant
    {
        public const int bufferSize = 16384;
    }
}
