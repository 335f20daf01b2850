/*
 * Declares ways to run a delegate against a context whose type the caller picks as a generic
 * argument. The delegate runs either plainly or inside a transaction, and concurrentTransaction
 * defaults to false.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common
{
    public interface IDBQueryExecutor
    {
        TResult Execute<T, TResult>([NotNull] Func<T, TResult> function);

        void ExecuteInTransaction<T>(
            [NotNull] Action<T> action,
            bool concurrentTransaction = false);

        void ExecuteInTransaction<R, S, T>(
            [NotNull] Action<R, S, T> action,
            bool concurrentTransaction = false);
    }
}
