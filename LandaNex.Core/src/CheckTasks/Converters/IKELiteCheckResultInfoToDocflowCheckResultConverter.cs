/*
 * Contract converting a LandaNex check result, together with an IDC, into the DocflowCheckResult
 * transport object. Neither the arguments nor the result should be null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteCheckResultInfoToDocflowCheckResultConverter
    {
        [NotNull]
        DocflowCheckResult Convert([NotNull] LandaNexCheckResultInfo checkResultInfo, [NotNull] IDC dc);
    }
}
