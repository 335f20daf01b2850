/*
 * Persists BackgroundTask records: save or update, remove, fetch a batch sized by batchSize, and
 * count or list tasks by handler Type.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB
{
    public interface IBackgroundTaskManager
    {
        void SaveOrUpdate([NotNull] BackgroundTask task);
        void Remove([NotNull] BackgroundTask task);
        [NotNull] BackgroundTask[] GetNextTasksBatch(int batchSize);
        /// <summary>
        /// Count returns a long and filters by handler Type, the same key that GetByType uses.
        /// </summary>
        long Count([NotNull] Type handlerType);

        [NotNull]
        BackgroundTask[] GetByType(Type handlerType);
    }
}
