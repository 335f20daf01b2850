/*
 * Returns a non-null job execution helper.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobExecutionHelperFactory
    {
        [NotNull]
        IJobExecutionHelper Create();
    }
}
