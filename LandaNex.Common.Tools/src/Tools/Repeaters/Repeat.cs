namespace LandaNex.Common.Tools.Tools.Repeaters
{
    using System;

    using Builders;

    using JetBrains.Annotations;

    public static class Repeat
    {
        /// <summary>
        /// Starts the chain: Method, then In, then While, then StopAfter or StopAfterAttempt, then Result.
        /// </summary>
        [NotNull]
        public static IRepeatTimeIntervals<TResult> Method<TResult>([NotNull] Func<TResult> method)
        {
            return new RepeaterBuilder<TResult>(method);
        }
    }
}
