/*
 * Declares the job queue COM service and a callback interface for watching it. The queue starts,
 * waits for, cancels and reports on its jobs. The callback is dispatch-only with fixed DispIds. It
 * receives a notice before and after each job with that job's index and the total count, a
 * completion notice, and a request for a string decision about a job and its exception.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    /// <summary>
    /// IDispatch-only, so calls go by the DispId numbers below, and changing one breaks clients
    /// that implement or call this callback.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("E57965DC-8DD6-4128-AFFB-52CC45F34284")]
    public interface IJobExecutionNotificator
    {
        [DispId(1)]
        void BeforeJobExecution([NotNull] IJobDescriptor currentJob, int currentJobIndex, int totalJobCount);

        /// <summary>
        /// The exception may be null here but is required in JobExecutionDecision.
        /// </summary>
        [DispId(2)]
        void AfterJobExecution([NotNull] IJobDescriptor currentJob, int currentJobIndex, int totalJobCount, [CanBeNull] System.Exception exception);

        [DispId(3)]
        void ExecutionCompleted();

        [DispId(4)]
        string JobExecutionDecision([NotNull] IJobDescriptor currentJob, [NotNull] System.Exception exception);
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B42F3D11-6D7A-4587-854E-F22AF563279B")]
    public interface IJobQueueService
    {
        void Execute();

        void WaitForCompletion();

        [NotNull]
        ICollectionWrapper WaitForResults();

        void CancelExecute();

        /// <summary>
        /// May return null, so a caller should check it before use rather than rely on
        /// ActiveJobIndex alone.
        /// </summary>
        [CanBeNull]
        IJobDescriptor GetActiveJob();

        int JobsCount { get; }

        bool IsEmpty { get; }

        int ActiveJobIndex { get; }

        [NotNull]
        string ServiceName { get; }
    }
}
