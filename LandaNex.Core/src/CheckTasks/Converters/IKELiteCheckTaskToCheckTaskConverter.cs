/*
 * Contract converting a LandaNexCheckTask, with an IDC, into the transport CheckTask. All
 * parameters and the result are marked not null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteCheckTaskToCheckTaskConverter
    {
        [NotNull]
        CheckTask Convert([NotNull] LandaNexCheckTask landaNexCheckTask, [NotNull] IDC dc);
    }
}
