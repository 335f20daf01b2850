/*
 * Contract turning a possibly null LandaNexCheckTask plus an IDC into a LandaNexCheckResultInfo
 * that is never null, so implementations must handle a null task.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Warrant
{
    public interface IWarrantCheckResultValidator
    {
        [NotNull]
        LandaNexCheckResultInfo Validate([CanBeNull] LandaNexCheckTask checkTask, [NotNull] IDC dc);
    }
}
