/*
 * Tracks AsyncTask records tied to an account and an IDC: Create takes both plus a task Guid and
 * is annotated non-null, while FindFor may return null.
 */
using System.Collections.ObjectModel;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks
{
    public interface IAsyncTasksManager
    {
        [NotNull] AsyncTask Create([NotNull] IAccount account, [NotNull] IDC dc, System.Guid taskId);
        [CanBeNull] AsyncTask FindFor([NotNull] IDC dc);
        [NotNull] ReadOnlyCollection<AsyncTask> FindAllFor([NotNull] IAccount account);
        void Remove([NotNull] AsyncTask asyncTask);
    }
}
