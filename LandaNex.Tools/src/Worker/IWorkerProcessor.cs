/*
 * Declares per-item callbacks for before, after with a result, and failure, plus one final
 * completion state.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Worker
{
    public interface IWorkerProcessor<T>
    {
        void Before(T work);
        void After(T work, object result);
        void Failed(T work, Exception exception);
        void Completed(CompletedState state);
    }

    public enum CompletedState
    {
        Successful,
        Failed,
        Canceled,
    }
}
