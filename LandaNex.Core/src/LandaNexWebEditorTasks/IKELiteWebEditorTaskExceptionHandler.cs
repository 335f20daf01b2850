/*
 * Handle deals with an exception from web editor task work and accepts null.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public interface IKELiteWebEditorTaskExceptionHandler
    {
        void Handle([CanBeNull] Exception exception);
    }
}
