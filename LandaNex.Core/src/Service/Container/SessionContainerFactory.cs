/*
 * Hands out containers: the root container as is, a plain session container, or one that also
 * wraps a transaction. It keeps the provider and the transaction manager factory it was given and
 * builds a new session container on each call, leaving disposal to the caller.
 */
using System;

using JetBrains.Annotations;

using RoboContainer.Core;
using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Container
{
    /// <summary>
    /// Asks RoboContainer to reuse one factory instance for every request.
    /// </summary>
    [Plugin(ReusePluggable = ReusePolicy.Always)]
    [UsedImplicitly]
    public class SessionContainerFactory : ISessionContainerFactory
    {
        public SessionContainerFactory([NotNull] IContainerProvider containerProvider, [NotNull] IDBTransactionManagerFactory dbTransactionManagerFactory)
        {
            if(containerProvider == null)
                throw new ArgumentNullException(nameof(containerProvider));
            if(dbTransactionManagerFactory == null)
                throw new ArgumentNullException(nameof(dbTransactionManagerFactory));
            this.containerProvider = containerProvider;
            this.dbTransactionManagerFactory = dbTransactionManagerFactory;
        }

        public IContainer GetContainer()
        {
            return containerProvider.Container;
        }

        public ISessionContainer GetSessionContainer()
        {
            return new SessionContainer(containerProvider);
        }

        /// <summary>
        /// concurrentTransaction is passed unchanged to the transaction manager factory.
        /// </summary>
        public ISessionContainer GetSessionCommitedContainer(bool concurrentTransaction = false)
        {
            return new SessionCommitedContainer(containerProvider, dbTransactionManagerFactory, concurrentTransaction);
        }

        private readonly IContainerProvider containerProvider;
        private readonly IDBTransactionManagerFactory dbTransactionManagerFactory;
    }
}
