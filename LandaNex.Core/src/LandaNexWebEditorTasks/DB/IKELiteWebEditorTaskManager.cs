/*
 * Stores LandaNexWebEditorTask records. It can save or update, remove, fetch the next batch sized
 * by batchSize, and count them.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB
{
    public interface IKELiteWebEditorTaskManager
    {
        void SaveOrUpdate([NotNull] LandaNexWebEditorTask task);
        void Remove([NotNull] LandaNexWebEditorTask task);

        [NotNull]
        LandaNexWebEditorTask[] GetNextTasksBatch(int batchSize);

        long Count();
    }
}
