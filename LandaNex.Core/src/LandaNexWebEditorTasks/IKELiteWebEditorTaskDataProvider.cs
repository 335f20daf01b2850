/*
 * GetFor loads the non-null LandaNexWebEditorTaskData belonging to one LandaNexWebEditorTask.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorTaskDataProvider
    {
        [NotNull]
        LandaNexWebEditorTaskData GetFor([NotNull] LandaNexWebEditorTask task);
    }
}
