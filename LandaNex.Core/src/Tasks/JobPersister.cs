/*
 * Saves or removes persisted DC jobs through an IJobManager. When the caller passes a manager, the
 * action runs on it directly, inside the caller's own session. When the argument is null, Do
 * resolves a manager from a session container made for that call alone.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class JobPersister : IJobPersister
    {
        public JobPersister(ISessionContainerFactory sessionContainerFactory)
        {
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public void SaveJob(PersistedDCJob job, Dictionary<string, string> jobParams, [CanBeNull] IJobManager jobManager)
        {
            Do(jobManager, manager => manager.Add(job, jobParams));
        }

        public void RemoveJob(PersistedDCJob job, [CanBeNull] IJobManager jobManager)
        {
            Do(jobManager, manager => manager.Remove(job));
        }

        private void Do([CanBeNull] IJobManager jobManager, Action<IJobManager> action)
        {
            if (jobManager != null)
            {
                action(jobManager);
                return;
            }
            // The using disposes the container after the action, even when the action throws.
            using (var container = sessionContainerFactory.GetSessionCommitedContainer(false))
            {
                jobManager = container.Get<IJobManager>();
                action(jobManager);
            }
        }

        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
