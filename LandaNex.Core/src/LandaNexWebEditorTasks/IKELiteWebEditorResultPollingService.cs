/*
 * Request polls for a web editor task's result, logging to the given ILog, and returns a
 * DocumentEditingCompletionStatus.
 */
using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorResultPollingService
    {
        DocumentEditingCompletionStatus Request([NotNull] LandaNexWebEditorTask task, [NotNull] ILog log);
    }
}
