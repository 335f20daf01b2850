/*
 * Creates JobExecutionHelper instances, giving each new one the same container provider, job queue
 * manager and transaction manager factory it received.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class JobExecutionHelperFactory : IJobExecutionHelperFactory
	{
        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException at construction,
        /// so Create never passes null on.
        /// </summary>
        public JobExecutionHelperFactory(
            [NotNull] IContainerProvider containerProvider,
            [NotNull] IJobQueueManager jobQueueManager,
            [NotNull] IDBTransactionManagerFactory dbTransactionManagerFactory)
		{
		    this.containerProvider = containerProvider ?? throw new ArgumentNullException(nameof(containerProvider));
		    this.jobQueueManager = jobQueueManager ?? throw new ArgumentNullException(nameof(jobQueueManager));
		    this.dbTransactionManagerFactory = dbTransactionManagerFactory ?? throw new ArgumentNullException(nameof(dbTransactionManagerFactory));
		}

	    public IJobExecutionHelper Create()
	    {
            // A new helper on every call; no instance is cached or shared.
            return new JobExecutionHelper(containerProvider, jobQueueManager, dbTransactionManagerFactory);
	    }

	    private readonly IContainerProvider containerProvider;
	    private readonly IJobQueueManager jobQueueManager;
	    private readonly IDBTransactionManagerFactory dbTransactionManagerFactory;
    }
}
