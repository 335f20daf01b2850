/*
 * Gives the executor per-job access to the database and the container. The constructor creates one
 * NHibernate service and a child container bound to it, so the managers and tasks resolved here
 * share that service. BeginTransaction opens a session and begins a transaction; both end when the
 * returned holder is disposed. Init, IsActual, UpdateActiveAccounts and GetTasks resolve their
 * services from the child container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using NHibernate;

using RoboContainer.Core;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class JobExecutionHelper : IJobExecutionHelper
    {
        public JobExecutionHelper(
            IContainerProvider containerProvider,
            IJobQueueManager jobQueueManager,
            IDBTransactionManagerFactory dbTransactionManagerFactory)
        {
            this.jobQueueManager = jobQueueManager;
            this.dbTransactionManagerFactory = dbTransactionManagerFactory;
            var hibernateServiceFactory = containerProvider.Container.Get<INHibernateServiceFactory>();
            hibernateService = hibernateServiceFactory.Create(false);
            // Overrides INHibernateService for every resolution through this container, so
            // resolved services use hibernateService, the same service whose sessions
            // BeginTransaction opens.
            container = containerProvider.Container.With(
                configurator => configurator.ForPlugin<INHibernateService>().UseInstance(hibernateService));
        }

        public IDisposable BeginTransaction([CanBeNull] IJob job)
        {
            // For an IDCJob the prefix is a one-element array holding the DCId as text; otherwise
            // it is null, and SessionHolder passes it unchanged to both the begin and the finish
            // calls.
            var sessionIdPrefix = GetJobEntityPrefix(job);
            var session = hibernateService.OpenSession();
            return new SessionHolder(session, dbTransactionManagerFactory.Create(hibernateService, true), sessionIdPrefix);
        }

        public void Init(IJob job)
        {
            job.Init(container.Get<IDCManager>());
        }

        public bool IsActual(IJob job)
        {
            return job.IsActual(container.Get<IDCManager>(), jobQueueManager);
        }

        public IList<AccountUpdateInfo> UpdateActiveAccounts()
        {
            return container.Get<IAccountMassUpdateService>().UpdateActive();
        }

        public IEnumerable<ITask> GetTasks(IJob job)
        {
            // Task types are resolved in the order GetTaskTypes gives them, and GetResult runs the
            // tasks in that order.
            var tasks = job.GetTaskTypes().Select(t => (ITask)container.Get(t)).ToList();
            CheckTasks(job, tasks);
            return tasks;
        }

        private string[] GetJobEntityPrefix([CanBeNull] IJob job)
        {
            if (job is IDCJob dcJob)
                return new[] { dcJob.DCId.ToString() };
            return null;
        }

        private void CheckTasks(IJob job, List<ITask> tasks)
        {
            // Groups use the tasks' own equality, so only repeats that the container resolved to
            // equal objects are caught and make the call throw.
            var multipleFoundTask = tasks
                .GroupBy(t => t)
                .Where(g => g.AtLeast(2))
                .Select(g => g.Key)
                .FirstOrDefault();
            if (multipleFoundTask != null) throw new Exception(string.Format("Задача {0} уже присутствует в работе {1}", multipleFoundTask, job));
            var mainTaskNumber = tasks.Count(job.IsMainTask);
        }

        private readonly IJobQueueManager jobQueueManager;
        private readonly IDBTransactionManagerFactory dbTransactionManagerFactory;
        private readonly INHibernateService hibernateService;
        private readonly IContainer container;

        private class SessionHolder : IDisposable
        {
            private readonly ISession session;
            private readonly IDBTransactionManager dbTransactionManager;
            private readonly string[] sessionIdPrefix;

            /// <summary>
            /// The transaction begins in the constructor, so a constructed holder always has an
            /// open transaction to finish.
            /// </summary>
            public SessionHolder(ISession session, IDBTransactionManager dbTransactionManager, string[] sessionIdPrefix = null)
            {
                this.session = session;
                this.dbTransactionManager = dbTransactionManager;
                this.sessionIdPrefix = sessionIdPrefix;
                this.dbTransactionManager.BeginTransaction(this.sessionIdPrefix);
            }

            public void Dispose()
            {
                // Finishing is in the try and session disposal in the finally, so the session is
                // closed even when FinishTransaction throws.
                try
                {
                    dbTransactionManager.FinishTransaction(sessionIdPrefix);
                }
                finally
                {
                    session.Dispose();
                }
            }
        }
    }
}
