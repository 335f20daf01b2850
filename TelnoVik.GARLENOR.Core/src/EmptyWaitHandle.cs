/*
 * Supplies one shared ManualResetEvent, created signaled on first access, so waiting on it returns
 * at once.
 */
using System.Threading;

namespace TelnoVik.GARLENOR.Core
{
    internal class EmptyWaitHandle
    {
        [NotNull]
        public static WaitHandle Handle
        {
            get
            {
                if(handle == null)
                    handle = new ManualResetEvent(true);
                return handle;
            }
        }

        private static ManualResetEvent handle;
    }
}
