/*
 * Gives COM wrappers one entry point that passes a possibly null core object and a factory
 * delegate to InstanceConverter.Convert.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.CommonTools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    internal static class COMDescriptorsFactory
    {
        /// <summary>
        /// Both type parameters are reference types, so null is allowed for the source and for the
        /// result.
        /// </summary>
        [CanBeNull]
        public static TResult CreateSafely<TSource, TResult>([CanBeNull] TSource source, [NotNull] Func<TSource, TResult> create)
            where TSource : class
            where TResult : class
        {
            return InstanceConverter.Convert(source, create);
        }
    }
}
