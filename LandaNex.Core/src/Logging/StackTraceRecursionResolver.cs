/*
 * Reports whether the method that called IsRecursion also appears deeper in the current thread's
 * stack, comparing method handles; with fewer than three frames there is no deeper frame to check.
 */
#undef DEBUG

namespace TelnoVik.GARLENOR.LandaNex.Core.Logging
{
    using System.Diagnostics;

    public static class StackTraceRecursionResolver
    {
        public static bool IsRecursion()
        {
            // ReSharper disable once StyleCop.SA1126
            var trace = new StackTrace();
            if (trace.FrameCount < 3)
                return false;

            var targetMethod = trace.GetFrame(1).GetMethod().MethodHandle.Value;
            // ReSharper disable once StyleCop.SA1126
            for (var i = 2; i < trace.FrameCount; i++)
            {
                if (trace.GetFrame(i).GetMethod().MethodHandle.Value == targetMethod)
                    return true;
            }

            return false;
        }
    }
}
