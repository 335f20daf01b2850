/*
 * Holds an optional payload and a flag, both set once in the constructor and exposed as read-only
 * properties.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public class BackgroundTaskData<T>
    {
        public BackgroundTaskData([CanBeNull] T data, bool isActual)
        {
            Data = data;
            IsActual = isActual;
        }

        [CanBeNull]
        public T Data { get; }
        public bool IsActual { get; }
    }
}
