/*
 * Keeps a process-wide, in-memory map from account id to the offline-DC metric task for that
 * account. The map is static and shared by every instance. It is filled from the database on the
 * first GetFor or RemoveFor call. GetFor returns the cached task or creates and caches a new one,
 * and RemoveFor only forgets the entry. Both methods take one static lock, so reads, creation and
 * removal never interleave.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskHolder : IOfflineDCAddingMetricSendingBackgroundTaskHolder
    {
        public OfflineDCAddingMetricSendingBackgroundTaskHolder([NotNull] IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter, [NotNull] IOfflineDCAddingMetricSendingBackgroundTaskGetter backgroundTaskGetter)
        {
            this.backgroundTaskParameterConverter = backgroundTaskParameterConverter ?? throw new ArgumentNullException(nameof(backgroundTaskParameterConverter));
            this.backgroundTaskGetter = backgroundTaskGetter ?? throw new ArgumentNullException(nameof(backgroundTaskGetter));
        }

        public BackgroundTask GetFor(IAccount account)
        {
            lock (syncRoot)
            {
                // Lazy loading happens under the lock. Concurrent first calls therefore load the
                // map from the database exactly once.
                if (backgroundTasksByAccount == null)
                {
                    backgroundTasksByAccount = backgroundTaskGetter.GetFromBase();
                }
                // A null account is keyed as Guid.Empty, matching the AccountId that the task
                // parameters carry for it.
                var accountId = account != null ? account.Id : Guid.Empty;
                return backgroundTasksByAccount.TryGetValue(accountId, out var backgroundTask)
                           ? backgroundTask
                           : CreateBackgroundTask(accountId);
            }
        }

        public void RemoveFor(IAccount account)
        {
            lock (syncRoot)
            {
                if (backgroundTasksByAccount == null)
                {
                    backgroundTasksByAccount = backgroundTaskGetter.GetFromBase();
                }
                var accountId = account != null ? account.Id : Guid.Empty;
                // Only the in-memory map changes here; nothing is deleted in the database. The
                // next GetFor for the same account builds a new task whose count starts at 0.
                backgroundTasksByAccount.Remove(accountId);
            }
        }

        /// <summary>
        /// Called only from GetFor while the lock is held, because it writes to the shared map. The
        /// new task is cached before its parameters are set.
        /// </summary>
        private BackgroundTask CreateBackgroundTask(Guid accountId)
        {
            var task = new BackgroundTask(taskHandlerType);
            backgroundTasksByAccount[accountId] = task;
            var backgroundTaskParameters = new OfflineDCAddingMetricSendingBackgroundTaskParameters
            {
                AccountId = accountId,
                DCsCount = 0
            };
            task.SetParameters(backgroundTaskParameterConverter.ToDictionary(backgroundTaskParameters));
            return task;
        }

        private readonly IOfflineDCAddingMetricSendingBackgroundTaskGetter backgroundTaskGetter;
        private readonly IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter;
        private static readonly Type taskHandlerType = typeof(OfflineDCAddingMetricSendingBackgroundTaskHandler);
        private static IDictionary<Guid, BackgroundTask> backgroundTasksByAccount;
        private static readonly object syncRoot = new object();
    }
}
