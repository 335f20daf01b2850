/*
 * Retries a call through a fluent setup. WhileException or Until picks the retry rule, then Times
 * and WithDelay set the attempt count and the pause before Do runs the call. Default retries on
 * any exception, three times, with 100 ms pauses.
 */
using System;
using System.Threading;

namespace TelnoVik.GARLENOR.Core
{
    public class Repeat
    {
        private Repeat(Type exceptionType)
        {
            this.exceptionType = exceptionType;
        }

        private Repeat(Func<bool> stopCondition)
        {
            this.stopCondition = stopCondition;
        }

        public static TResult Default<TResult>(Func<TResult> func)
        {
            return WhileException(typeof (Exception)).Times(3).WithDelay(100).Do(func);
        }

        public static void Default(Action action)
        {
            WhileException(typeof (Exception)).Times(3).WithDelay(100).Do(action);
        }

        public static Repeat WhileException(Type exceptionType)
        {
            return new Repeat(exceptionType);
        }

        public static Repeat Until(Func<bool> stopCondition)
        {
            return new Repeat(stopCondition);
        }

        public Repeat Times(int repeatTimes)
        {
            times = repeatTimes;
            return this;
        }

        public Repeat WithDelay(int iterationDelayMillis)
        {
            delay = iterationDelayMillis;
            return this;
        }

        public TResult Do<TResult>(Func<TResult> func)
        {
            // The first times-1 attempts are guarded. The last attempt runs outside the loop, so
            // its exception propagates and its result is returned even if the stop condition is
            // false. Default therefore absorbs up to two failures, sleeping 100 ms after each, and
            // lets a third throw. If Times was never called, times is 0 and the call runs exactly
            // once.
            for(int i = 0; i < times - 1; ++i)
            {
                try
                {
                    TResult returnValue = func();
                    if(stopCondition == null || stopCondition())
                        return returnValue;
                }
                catch(Exception exception)
                {
                    // Until leaves exceptionType null, so every exception is rethrown at once.
                    // WhileException leaves stopCondition null, so the first success returns, and
                    // only the given type or its subclasses are retried.
                    if(exceptionType == null || !exceptionType.IsAssignableFrom(exception.GetType()))
                        throw;
                }
                if(delay > 0)
                    Thread.Sleep(delay);
            }
            return func();
        }

        public void Do(Action action)
        {
            // Same retry rule as the function overload, but with no result.
            for(int i = 0; i < times - 1; ++i)
            {
                try
                {
                    action();
                    if(stopCondition == null || stopCondition())
                        return;
                }
                catch(Exception exception)
                {
                    if(exceptionType == null || !exceptionType.IsAssignableFrom(exception.GetType()))
                        throw;
                }
                if(delay > 0)
                    Thread.Sleep(delay);
            }
            action();
        }

        private readonly Func<bool> stopCondition;
        private readonly Type exceptionType;

        private int times;
        private int delay;
    }
}
