/*
 * Null-propagating helpers for chaining calls on reference values. Each returns null, or a
 * supplied fallback, as soon as the input is null, without calling the delegate. If keeps the
 * input only when the predicate is true, and Unless only when it is false. Do runs an action for
 * its side effect and passes the input along.
 */
using System;

// ReSharper disable CheckNamespace
namespace TelnoVik.GARLENOR.DOM.Helpers
{
    public static class Maybe
    {
        public static TResult Return<TInput, TResult>(this TInput obj, Func<TInput, TResult> evaluator) where TInput : class where TResult : class
        {
            return obj != null ? evaluator(obj) : default(TResult);
        }

        /// <summary>
        /// Unlike the first overload, TResult may be a value type here, so a fallback such as 0 can
        /// be given.
        /// </summary>
        public static TResult Return<TInput, TResult>(this TInput obj, Func<TInput, TResult> evaluator, TResult failureValue) where TInput : class
        {
            return obj != null ? evaluator(obj) : failureValue;
        }

        public static TInput If<TInput>(this TInput obj, Func<TInput, Boolean> evaluator) where TInput : class
        {
            return obj != null ? (evaluator(obj) ? obj : default(TInput)) : default(TInput);
        }

        public static TInput Unless<TInput>(this TInput obj, Func<TInput, Boolean> evaluator) where TInput : class
        {
            return obj != null ? (!evaluator(obj) ? obj : default(TInput)) : default(TInput);
        }

        public static TInput Do<TInput>(this TInput obj, Action<TInput> action) where TInput : class
        {
            if (obj == null)
                return default(TInput);

            action(obj);
            return obj;
        }
    }
}
