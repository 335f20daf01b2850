/*
 * Contract returning the warrant LandaNexCheckTask for an IDC. The task is annotated never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Warrant
{
    public interface IWarrantCheckTaskFacade
    {
        [NotNull]
        LandaNexCheckTask GetFor([NotNull] IDC dc);
    }
}
