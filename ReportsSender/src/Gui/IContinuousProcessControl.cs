using System;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// Shows the state of a long operation: running (with a cancel link), completed, canceled or
    /// failed.
    /// </summary>
    public interface IContinuousProcessControl
    {
        void SetRunningState(string text, [CanBeNull] Action onCancelAction);

        void SetCompletedState(string text);

        void SetCanceledState();

        void SetErrorState(string text, Exception exception);

        void SetText(string text);
    }
}
