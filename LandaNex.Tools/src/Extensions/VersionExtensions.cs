/*
 * Formats a Version as a SemVer-style string Major.Minor.Build+Revision and replaces any negative
 * component with 0.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Атрибут <see cref="Version.Build"/> соответствует патчу.
        /// <para/>
        /// Атрибут <see cref="Version.Revision"/> соответствует build metadata.
        /// </summary>
        public static string ToSemVerString([NotNull] this Version version)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            return $"{GetZeroIfNegative(version.Major)}.{GetZeroIfNegative(version.Minor)}.{GetZeroIfNegative(version.Build)}+{GetZeroIfNegative(version.Revision)}";
        }

        private static int GetZeroIfNegative(int number)
        {
            // Version reports an unspecified Build or Revision as -1, so new Version(1, 2) becomes
            // "1.2.0+0".
            return Math.Max(0, number);
        }
    }
}
