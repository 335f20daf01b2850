/*
 * Applies a conversion only to non-null input. Convert returns null for a null source without
 * calling the function, and otherwise returns whatever the function gives.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.CommonTools
{
    internal static class InstanceConverter
    {
        [CanBeNull]
        public static TResult Convert<TSource, TResult>(
            [CanBeNull] TSource source, [NotNull] Func<TSource, TResult> convert)
            where TSource : class
            where TResult : class
        {
            return source == null
                       ? null
                       : convert(source);
        }
    }
}
