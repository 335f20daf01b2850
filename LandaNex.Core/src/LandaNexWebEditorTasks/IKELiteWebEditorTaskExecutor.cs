/*
 * Execute runs one LandaNexWebEditorTask, with the caller's ILog passed in for logging.
 */
using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorTaskExecutor
    {
        void Execute([NotNull] LandaNexWebEditorTask task, [NotNull] ILog log);
    }
}
