/*
 * Runs caller-supplied delegates against objects resolved from a session container obtained from
 * the injected factory. Each call opens its own container, resolves the requested types from it,
 * invokes the delegate and disposes the container in a using block, even when the delegate throws.
 * Execute takes the container from GetSessionContainer, while both ExecuteInTransaction overloads
 * use GetSessionCommitedContainer and pass concurrentTransaction through unchanged.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common
{
    public class DBQueryExecutor : IDBQueryExecutor
    {
        public DBQueryExecutor([NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            if (sessionContainerFactory == null)
                throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.sessionContainerFactory = sessionContainerFactory;
        }

        /// <summary>
        /// The container is disposed as soon as function returns, so a lazily evaluated TResult
        /// would be enumerated only after disposal.
        /// </summary>
        public TResult Execute<T, TResult>(Func<T, TResult> function)
        {
            if (function == null)
                throw new ArgumentNullException(nameof(function));
            using (ISessionContainer sessionContainer = sessionContainerFactory.GetSessionContainer())
            {
                return function(sessionContainer.Get<T>());
            }
        }

        public void ExecuteInTransaction<T>(Action<T> action, bool concurrentTransaction)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            using (ISessionContainer sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(concurrentTransaction))
            {
                action(sessionContainer.Get<T>());
            }
        }

        public void ExecuteInTransaction<R, S, T>(Action<R, S, T> action, bool concurrentTransaction)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            using (ISessionContainer sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(concurrentTransaction))
            {
                // All three arguments come from the one container opened above and are resolved in
                // the order R, S, T.
                action(sessionContainer.Get<R>(), sessionContainer.Get<S>(), sessionContainer.Get<T>());
            }
        }

        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
