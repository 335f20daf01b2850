/*
 * Contract mapping an API client CheckResultInfoDTO to the internal LandaNexCheckResultInfo,
 * non-null in and out.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public interface ICheckResultInfoDTOToLandaNexCheckResultInfoConverter
    {
        [NotNull]
        LandaNexCheckResultInfo Convert([NotNull] CheckResultInfoDTO checkResultInfoDTO);
    }
}
