/*
 * Reports one task handling attempt as a start, then a finish carrying either a completion status
 * or an exception. The same attemptId ties the start and finish together.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Metrics
{
    public interface IKELiteWebEditorTaskMetricsSender
    {
        void SubmitHandlingStart(Guid attemptId, [NotNull] LandaNexWebEditorTask task);
        void SubmitHandlingFinish(Guid attemptId, [NotNull] LandaNexWebEditorTask task, DocumentEditingCompletionStatus status);
        void SubmitHandlingFinish(Guid attemptId, [NotNull] LandaNexWebEditorTask task, [NotNull] Exception exception);
    }
}
