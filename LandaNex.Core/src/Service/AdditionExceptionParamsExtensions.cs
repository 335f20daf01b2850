/*
 * Extension-method wrappers that let callers write exception.AddParam(...) and
 * exception.FindParam(...). Each forwards to the given parameter object, which does the null check
 * and the Data work.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public static class AdditionExceptionParamsExtensions
    {
        public static void AddParam<T>(this Exception exception, AdditionExceptionParam<T> param, T value)
        {
            param.Add(exception, value);
        }

        [CanBeNull]
        public static T FindParam<T>(this Exception exception, AdditionExceptionParam<T> param)
        {
            return param.Find(exception);
        }
    }
}
