/*
 * Mirrors the BackgroundWorker members needed to start work with an argument, request cancellation
 * and observe completion, so callers can depend on an interface instead of the component.
 */
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IBackgroundWorkerWrapper
    {
        event DoWorkEventHandler DoWork;
        event RunWorkerCompletedEventHandler RunWorkerCompleted;
        bool WorkerSupportsCancellation { get; set; }
        bool CancellationPending { get; }
        bool IsBusy { get; }
        void RunWorkerAsync(object argument);
        void CancelAsync();
    }
}
