/*
 * Stores and reads one typed value under a fixed name in an exception's Data dictionary, so extra
 * context can travel with an exception and still be found after it has been wrapped in another.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class AdditionExceptionParam<T>
    {
        public AdditionExceptionParam([NotNull] string paramName)
        {
            if (paramName == null)
                throw new ArgumentNullException("paramName");
            this.paramName = paramName;
        }

        public void Add([NotNull] Exception exception, [CanBeNull] T paramValue)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");
            // Assigning through the indexer replaces any value already stored under this name
            // instead of failing on a duplicate key.
            exception.Data[paramName] = paramValue;
        }

        [CanBeNull]
        public T Find([NotNull] Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");
            var ex = exception;
            // Walks from the outer exception inward and returns the first value found. A stored
            // null also ends the search, which hides a value held by an inner exception. If no
            // level has the key, default(T) is returned.
            while (ex != null)
            {
                if (ex.Data.Contains(paramName))
                    return (T)ex.Data[paramName];
                ex = ex.InnerException;
            }
            return default(T);
        }

        [NotNull]
        private readonly string paramName;
    }
}
