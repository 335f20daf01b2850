/*
 * Pairs an extra exception parameter with a name and a converter that turns the parameter's value
 * into a list of strings, so the parameter can be read off an exception in that list form.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ExceptionParamSerializationInfo<T>
    {
        public ExceptionParamSerializationInfo(AdditionExceptionParam<T> exceptionParam, string paramName, Func<T, IList<string>> paramToValues)
        {
            ExceptionParam = exceptionParam;
            ParamName = paramName;
            ParamToValues = paramToValues;
        }

        public ExceptionParamSerializationInfo(AdditionExceptionParam<T> exceptionParam, string paramName, Func<T, string> paramToValue)
            : this(exceptionParam, paramName, o => new[] {paramToValue(o)})
        {
        }

        [CanBeNull]
        public IList<string> GetValues([NotNull] Exception exception)
        {
            var paramValue = ExceptionParam.Find(exception);
            // A null from Find makes the method return null instead of an empty list, so callers
            // must check the result.
            if (paramValue == null)
                return null;
            return ParamToValues(paramValue);
        }

        public AdditionExceptionParam<T> ExceptionParam { get; private set; }
        public string ParamName { get; private set; }
        public Func<T, IList<string>> ParamToValues { get; private set; }
   }
}
