namespace Kontur.FormsClassification.Core.Tools.Sizes
{
    /// <summary>
    /// Binary size units, each 1024 times the one before: Megabyte is 1024 × 1024 = 1048576 bytes.
    /// </summary>
    internal static class DataSizeConstants
    {
        /// <summary>
        /// Kilobyte
        /// </summary>
        public const long Kilobyte = 1024;

        /// <summary>
        /// Megabyte
        /// </summary>
        public const long Megabyte = 1048576;

        /// <summary>
        /// Gigabyte
        /// </summary>
        public const long Gigabyte = 1073741824;

        /// <summary>
        /// Terabyte
        /// </summary>
        public const long Terabyte = 1099511627776;

        /// <summary>
        /// Petabyte
        /// </summary>
        public const long Petabyte = 1125899906842624;
    }
}
