/*
 * Runs a delegate on another context, either waiting for it with Send or queuing it with Post; the
 * attribute marks instances as thread-safe.
 */
using System.Windows.Forms;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    [InstanceIsThreadSafe]
    public interface ISynchronizationContext
    {
        void Send([NotNull] MethodInvoker invoker);

        void Post([NotNull] MethodInvoker invoker);
    }
}
