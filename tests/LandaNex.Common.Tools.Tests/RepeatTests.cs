/*
 * Checks the fluent repeat helper. It calls a method at zero-second intervals while a condition on
 * the result, or on the thrown exception's type, holds, within a time limit or attempt count.
 * Result gives the last value or rethrows.
 */
using System;
using System.IO;
using LandaNex.Common.Tools.Tools.Repeaters;
using LandaNex.Common.Tools.Tools.Repeaters.TimeIntervals;
using Xunit;

namespace LandaNex.Common.Tools.Tests
{
    public class RepeatTests
    {
        [Fact]
        public void RepeatsWhileTheConditionHoldsAndReturnsTheLastResult()
        {
            var calls = 0;

            // The calls return 1, 2 and 3; x < 3 fails at 3, so 3 is the result.
            var result = Repeat.Method(() => ++calls)
                .In(ConstantTimeIntervals.FromSeconds(0))
                .While(x => x < 3)
                .StopAfter(TimeSpan.FromSeconds(10)).Result;

            Assert.Equal(3, result);
        }

        [Fact]
        public void RetriesOnlyTheGivenExceptionAndOnlyForTheGivenAttempts()
        {
            var calls = 0;
            Func<int> failingTwice = () =>
            {
                if (++calls < 3)
                    throw new IOException();
                return calls;
            };

            Assert.Equal(3, Repeat.Method(failingTwice).In(ConstantTimeIntervals.FromSeconds(0)).While(typeof(IOException)).StopAfterAttempt(3).Result);

            calls = 0;
            // With two attempts both calls throw, so the last IOException is rethrown.
            Assert.Throws<IOException>(() => Repeat.Method(failingTwice).In(ConstantTimeIntervals.FromSeconds(0)).While(typeof(IOException)).StopAfterAttempt(2).Result);

            calls = 0;
            // IOException is not the listed type, so it escapes after one call without a retry.
            Assert.Throws<IOException>(() => Repeat.Method(failingTwice).In(ConstantTimeIntervals.FromSeconds(0)).While(typeof(InvalidOperationException)).StopAfterAttempt(3).Result);
            Assert.Equal(1, calls);
        }
    }
}
