/*
 * Handle processes one LandaNexWebEditorTask with a caller-supplied ILog and returns nothing.
 */
using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorTaskHandler
    {
        void Handle([NotNull] LandaNexWebEditorTask task, [NotNull] ILog log);
    }
}
