/*
 * Get returns the web editor timeouts as a non-null LandaNexWebEditorTimeoutsDTO, logging to the
 * given ILog.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Timeouts
{
    public interface IKELiteWebEditorTaskExceptionTimeoutsProvider
    {
        [NotNull]
        LandaNexWebEditorTimeoutsDTO Get([NotNull] ILog log);
    }
}
