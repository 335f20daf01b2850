/*
 * Runs InstanceConverter.Convert over a possibly null source with the given create function,
 * wrapped in IntergationInvoker.Invoke; the result may be null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Integration.CommonTools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    internal static class DescriptorsFactory
    {
        [CanBeNull]
        public static TResult CreateSafely<TSource, TResult>([CanBeNull] TSource source, [NotNull] Func<TSource, TResult> create)
            where TSource : class
            where TResult : class
        {
            return IntergationInvoker.Invoke(() => InstanceConverter.Convert(source, create));
        }
    }
}
