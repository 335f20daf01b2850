/*
 * Declares a queue of work items; ExecuteActiveWork takes optional callbacks shaped like
 * IWorkerProcessor's Before and After.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Worker
{
    public interface IWorkerQueue<T>
    {
        void PrepareStart();
        bool HasItems();

        [CanBeNull]
        T GetActiveWork();

        void ExecuteActiveWork([CanBeNull] Action<T> before, [CanBeNull] Action<T, object> after);
        void PrepareFinish();
    }
}
