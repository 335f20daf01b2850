/*
 * Adds a database transaction to SessionContainer: the transaction opens on construction and
 * finishes on Dispose, and it shares one NHibernate service with everything the container
 * resolves.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Container
{
    public class SessionCommitedContainer : SessionContainer
    {
        public SessionCommitedContainer([NotNull] IContainerProvider containerProvider,
                                        IDBTransactionManagerFactory dbTransactionManagerFactory,
                                        bool concurrentTransaction = false)
            : base(containerProvider)
        {
            // This runs after the base constructor, which is what makes hibernateService available
            // here.
            dbTransactionManager = dbTransactionManagerFactory.Create(hibernateService, concurrentTransaction);
            dbTransactionManager.BeginTransaction(null);
        }

        public override void Dispose()
        {
            try
            {
                // The finally block still disposes the NHibernate service if finishing the
                // transaction throws.
                dbTransactionManager.FinishTransaction(null);
            }
            finally
            {
                base.Dispose();
            }
        }

        private readonly IDBTransactionManager dbTransactionManager;
    }
}
