/*
 * Creates a check task for a DC or fetches an existing one by its Guid, both returning non-null
 * check task models.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public interface ICheckTasksFacade
    {
        [NotNull]
        LandaNexCheckTask CreateFor([NotNull] IDC dc);

        [NotNull]
        LandaNexCheckTask GetFor([NotNull] IDC dc, Guid checkTaskId);
    }
}
